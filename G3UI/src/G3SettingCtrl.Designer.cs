using System.ComponentModel;
using System.Windows.Forms;
using Common.Resources;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace G3UI
{
    partial class G3SettingCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(G3SettingCtrl));
            this.labelExposure = new DevExpress.XtraEditors.LabelControl();
            this.labelTestPattern = new DevExpress.XtraEditors.LabelControl();
            this.comboPattern = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelFrameRate = new DevExpress.XtraEditors.LabelControl();
            this.labelFrameRateValue = new DevExpress.XtraEditors.LabelControl();
            this.frameRateTrackBar = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.comboBoxExposure = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxHighExposure = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxLowExposure = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frameRateTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frameRateTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxExposure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxHighExposure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLowExposure.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelExposure
            // 
            resources.ApplyResources(this.labelExposure, "labelExposure");
            this.labelExposure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelExposure.Name = "labelExposure";
            // 
            // labelTestPattern
            // 
            resources.ApplyResources(this.labelTestPattern, "labelTestPattern");
            this.labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTestPattern.Name = "labelTestPattern";
            // 
            // comboPattern
            // 
            resources.ApplyResources(this.comboPattern, "comboPattern");
            this.comboPattern.Name = "comboPattern";
            this.comboPattern.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPattern.Properties.Buttons"))))});
            this.comboPattern.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPattern.SelectedIndexChanged += new System.EventHandler(this.comboPattern_SelectedIndexChanged);
            // 
            // labelFrameRate
            // 
            resources.ApplyResources(this.labelFrameRate, "labelFrameRate");
            this.labelFrameRate.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelFrameRate.Name = "labelFrameRate";
            // 
            // labelFrameRateValue
            // 
            resources.ApplyResources(this.labelFrameRateValue, "labelFrameRateValue");
            this.labelFrameRateValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelFrameRateValue.Name = "labelFrameRateValue";
            // 
            // frameRateTrackBar
            // 
            resources.ApplyResources(this.frameRateTrackBar, "frameRateTrackBar");
            this.frameRateTrackBar.Name = "frameRateTrackBar";
            this.frameRateTrackBar.Properties.LargeChange = 1000;
            this.frameRateTrackBar.Properties.Maximum = 10000;
            this.frameRateTrackBar.Properties.Minimum = 23;
            this.frameRateTrackBar.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            this.frameRateTrackBar.Properties.SmallChange = 100;
            this.frameRateTrackBar.ShowToolTips = false;
            this.frameRateTrackBar.Value = 200;
            this.frameRateTrackBar.EditValueChanged += new System.EventHandler(this.frameRateTrackBar_EditValueChanged);
            this.frameRateTrackBar.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frameRateTrackBar_OnRelease);
            this.frameRateTrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frameRateTrackBar_OnRelease);
            // 
            // comboBoxExposure
            // 
            resources.ApplyResources(this.comboBoxExposure, "comboBoxExposure");
            this.comboBoxExposure.Name = "comboBoxExposure";
            this.comboBoxExposure.Properties.AutoComplete = false;
            this.comboBoxExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxExposure.Properties.Buttons"))))});
            this.comboBoxExposure.Properties.CycleOnDblClick = false;
            this.comboBoxExposure.Properties.EditValueChangedDelay = 50;
            this.comboBoxExposure.SelectedIndexChanged += new System.EventHandler(this.comboBoxExposure_SelectedIndexChanged);
            this.comboBoxExposure.EditValueChanged += new System.EventHandler(this.comboBoxLowExposure_EditValueChanged);
            // 
            // comboBoxHighExposure
            // 
            resources.ApplyResources(this.comboBoxHighExposure, "comboBoxHighExposure");
            this.comboBoxHighExposure.Name = "comboBoxHighExposure";
            this.comboBoxHighExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHighExposure.Properties.Buttons"))))});
            this.comboBoxHighExposure.SelectedIndexChanged += new System.EventHandler(this.comboBoxHighExposure_SelectedIndexChanged);
            // 
            // comboBoxLowExposure
            // 
            resources.ApplyResources(this.comboBoxLowExposure, "comboBoxLowExposure");
            this.comboBoxLowExposure.Name = "comboBoxLowExposure";
            this.comboBoxLowExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxLowExposure.Properties.Buttons"))))});
            this.comboBoxLowExposure.SelectedIndexChanged += new System.EventHandler(this.comboBoxLowExposure_SelectedIndexChanged);
            // 
            // G3SettingCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxExposure);
            this.Controls.Add(this.comboBoxHighExposure);
            this.Controls.Add(this.comboBoxLowExposure);
            this.Controls.Add(this.comboPattern);
            this.Controls.Add(this.labelTestPattern);
            this.Controls.Add(this.labelExposure);
            this.Controls.Add(this.labelFrameRate);
            this.Controls.Add(this.labelFrameRateValue);
            this.Controls.Add(this.frameRateTrackBar);
            this.Name = "G3SettingCtrl";
            this.VisibleChanged += new System.EventHandler(this.G3SettingCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frameRateTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frameRateTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxExposure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxHighExposure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLowExposure.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LabelControl labelExposure;
        private LabelControl labelTestPattern;
        private ComboBoxEdit comboPattern;
        private LabelControl labelFrameRate;
        private LabelControl labelFrameRateValue;
        private ZoomTrackBarControl frameRateTrackBar;
        private ComboBoxEdit comboBoxExposure;
        private ComboBoxEdit comboBoxHighExposure;
        private ComboBoxEdit comboBoxLowExposure;

    }
}
