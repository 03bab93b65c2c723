using System;
using System.Windows.Forms;

namespace LORBELIX
{
    partial class RotaryCalibrationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotaryCalibrationForm));
            this.radioGroupCalibrationMethod = new DevExpress.XtraEditors.RadioGroup();
            this.labelSimpleInstruction = new DevExpress.XtraEditors.LabelControl();
            this.buttonContinue = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlType = new DevExpress.XtraEditors.GroupControl();
            this.groupControlGuide = new DevExpress.XtraEditors.GroupControl();
            this.groupControlButtons = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupCalibrationMethod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlType)).BeginInit();
            this.groupControlType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlGuide)).BeginInit();
            this.groupControlGuide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlButtons)).BeginInit();
            this.groupControlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioGroupCalibrationMethod
            // 
            resources.ApplyResources(this.radioGroupCalibrationMethod, "radioGroupCalibrationMethod");
            this.radioGroupCalibrationMethod.Name = "radioGroupCalibrationMethod";
            this.radioGroupCalibrationMethod.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupCalibrationMethod.Properties.Appearance.BackColor")));
            this.radioGroupCalibrationMethod.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupCalibrationMethod.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupCalibrationMethod.Properties.Columns = 2;
            this.radioGroupCalibrationMethod.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupCalibrationMethod.Properties.Items"), resources.GetString("radioGroupCalibrationMethod.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupCalibrationMethod.Properties.Items2"), resources.GetString("radioGroupCalibrationMethod.Properties.Items3"))});
            this.radioGroupCalibrationMethod.SelectedIndexChanged += new System.EventHandler(this.radioGroupCalibrationMethod_SelectedIndexChanged);
            // 
            // labelSimpleInstruction
            // 
            this.labelSimpleInstruction.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelSimpleInstruction.Appearance.BackColor")));
            this.labelSimpleInstruction.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelSimpleInstruction.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelSimpleInstruction.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelSimpleInstruction, "labelSimpleInstruction");
            this.labelSimpleInstruction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelSimpleInstruction.Name = "labelSimpleInstruction";
            // 
            // buttonContinue
            // 
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupControlType
            // 
            resources.ApplyResources(this.groupControlType, "groupControlType");
            this.groupControlType.Controls.Add(this.radioGroupCalibrationMethod);
            this.groupControlType.Name = "groupControlType";
            // 
            // groupControlGuide
            // 
            this.groupControlGuide.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlGuide.Appearance.BackColor")));
            this.groupControlGuide.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.groupControlGuide, "groupControlGuide");
            this.groupControlGuide.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControlGuide.Controls.Add(this.labelSimpleInstruction);
            this.groupControlGuide.Name = "groupControlGuide";
            this.groupControlGuide.ShowCaption = false;
            // 
            // groupControlButtons
            // 
            this.groupControlButtons.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlButtons.Appearance.BackColor")));
            this.groupControlButtons.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.groupControlButtons, "groupControlButtons");
            this.groupControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControlButtons.Controls.Add(this.buttonCancel);
            this.groupControlButtons.Controls.Add(this.buttonContinue);
            this.groupControlButtons.Name = "groupControlButtons";
            this.groupControlButtons.ShowCaption = false;
            // 
            // RotaryCalibrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlButtons);
            this.Controls.Add(this.groupControlGuide);
            this.Controls.Add(this.groupControlType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "RotaryCalibrationForm";
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupCalibrationMethod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlType)).EndInit();
            this.groupControlType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlGuide)).EndInit();
            this.groupControlGuide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlButtons)).EndInit();
            this.groupControlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.RadioGroup radioGroupCalibrationMethod;
        private DevExpress.XtraEditors.LabelControl labelSimpleInstruction;
        private DevExpress.XtraEditors.SimpleButton buttonContinue;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.GroupControl groupControlType;
        private DevExpress.XtraEditors.GroupControl groupControlGuide;
        private DevExpress.XtraEditors.GroupControl groupControlButtons;
    }
}
