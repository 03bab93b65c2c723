using System;
using System.Windows.Forms;

namespace LORBELIX
{
    partial class HandheldCutplaneForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HandheldCutplaneForm));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.spinEditOffset = new DevExpress.XtraEditors.SpinEdit();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditOffset.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // spinEditOffset
            // 
            resources.ApplyResources(this.spinEditOffset, "spinEditOffset");
            this.spinEditOffset.Name = "spinEditOffset";
            this.spinEditOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditOffset.EditValueChanged += new System.EventHandler(this.spinEditOffset_EditValueChanged);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // HandheldCutplaneForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.spinEditOffset);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.buttonApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "HandheldCutplaneForm";
            ((System.ComponentModel.ISupportInitialize)(this.spinEditOffset.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraEditors.SpinEdit spinEditOffset;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
    }
}
