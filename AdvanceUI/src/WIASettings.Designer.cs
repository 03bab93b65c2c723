using System.ComponentModel;
using System.Windows.Forms;
using AdvanceEngine;
using Common.Resources;
using CommonUI;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace AdvanceUI
{
	partial class WIASettings
	{
        private IContainer components = null;
        private ComboBoxEdit comboBoxShutterSpeed;
        private ComboBoxEdit comboBoxAperture;
        private LabelControl labelShutterSpeed;
        private LabelControl labelAperture;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonApply;

		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Infrastracture
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WIASettings));
            comboBoxShutterSpeed = new ComboBoxEdit();
            comboBoxAperture = new ComboBoxEdit();
            labelShutterSpeed = new LabelControl();
            labelAperture = new LabelControl();
            simpleButtonCancel = new SimpleButton();
            simpleButtonApply = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(comboBoxShutterSpeed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxAperture.Properties)).BeginInit();
            SuspendLayout();
            // 
            // comboBoxShutterSpeed
            // 
            resources.ApplyResources(comboBoxShutterSpeed, "comboBoxShutterSpeed");
            comboBoxShutterSpeed.Name = "comboBoxShutterSpeed";
            comboBoxShutterSpeed.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("comboBoxShutterSpeed.Properties.Buttons"))))});
            comboBoxShutterSpeed.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            comboBoxShutterSpeed.SelectedIndexChanged += comboBoxShutterSpeed_SelectedIndexChanged;
            // 
            // comboBoxAperture
            // 
            resources.ApplyResources(comboBoxAperture, "comboBoxAperture");
            comboBoxAperture.Name = "comboBoxAperture";
            comboBoxAperture.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("comboBoxAperture.Properties.Buttons"))))});
            comboBoxAperture.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            comboBoxAperture.SelectedIndexChanged += comboBoxAperture_SelectedIndexChanged;
            // 
            // labelShutterSpeed
            // 
            labelShutterSpeed.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(labelShutterSpeed, "labelShutterSpeed");
            labelShutterSpeed.Name = "labelShutterSpeed";
            // 
            // labelAperture
            // 
            labelAperture.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(labelAperture, "labelAperture");
            labelAperture.Name = "labelAperture";
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Click += simpleButtonCancel_Click;
            // 
            // simpleButtonApply
            // 
            resources.ApplyResources(simpleButtonApply, "simpleButtonApply");
            simpleButtonApply.Name = "simpleButtonApply";
            simpleButtonApply.Click += simpleButtonApply_Click;
            // 
            // WIASettings
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            Controls.Add(simpleButtonCancel);
            Controls.Add(simpleButtonApply);
            Controls.Add(comboBoxShutterSpeed);
            Controls.Add(comboBoxAperture);
            Controls.Add(labelShutterSpeed);
            Controls.Add(labelAperture);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WIASettings";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            TopMost = true;
            FormClosing += WIASettings_FormClosing;
            ((System.ComponentModel.ISupportInitialize)(comboBoxShutterSpeed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxAperture.Properties)).EndInit();
            ResumeLayout(false);

		}
		#endregion

	}
}
