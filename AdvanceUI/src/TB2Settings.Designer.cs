namespace AdvanceUI
{
    partial class TB2Settings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TB2Settings));
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlShutterTime = new DevExpress.XtraEditors.GroupControl();
            this.labelShutterMax = new DevExpress.XtraEditors.LabelControl();
            this.labelShutterMin = new DevExpress.XtraEditors.LabelControl();
            this.spinEditShutterTime = new DevExpress.XtraEditors.SpinEdit();
            this.trackBarShutterTime = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlVideoModes = new DevExpress.XtraEditors.GroupControl();
            this.textEditResolution = new DevExpress.XtraEditors.TextEdit();
            this.labelResolution = new DevExpress.XtraEditors.LabelControl();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.groupWhiteBalance = new DevExpress.XtraEditors.GroupControl();
            this.labelAutoWB = new DevExpress.XtraEditors.LabelControl();
            this.labelGreen = new DevExpress.XtraEditors.LabelControl();
            this.spinGreen = new DevExpress.XtraEditors.SpinEdit();
            this.buttonCalculateWB = new DevExpress.XtraEditors.SimpleButton();
            this.labelBlue = new DevExpress.XtraEditors.LabelControl();
            this.labelRed = new DevExpress.XtraEditors.LabelControl();
            this.spinBlue = new DevExpress.XtraEditors.SpinEdit();
            this.spinRed = new DevExpress.XtraEditors.SpinEdit();
            this.checkBox_AutoWB = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlShutterTime)).BeginInit();
            this.groupControlShutterTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShutterTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlVideoModes)).BeginInit();
            this.groupControlVideoModes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWhiteBalance)).BeginInit();
            this.groupWhiteBalance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGreen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBlue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRed.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupControlShutterTime
            // 
            this.groupControlShutterTime.Controls.Add(this.labelShutterMax);
            this.groupControlShutterTime.Controls.Add(this.labelShutterMin);
            this.groupControlShutterTime.Controls.Add(this.spinEditShutterTime);
            this.groupControlShutterTime.Controls.Add(this.trackBarShutterTime);
            resources.ApplyResources(this.groupControlShutterTime, "groupControlShutterTime");
            this.groupControlShutterTime.Name = "groupControlShutterTime";
            // 
            // labelShutterMax
            // 
            resources.ApplyResources(this.labelShutterMax, "labelShutterMax");
            this.labelShutterMax.Name = "labelShutterMax";
            // 
            // labelShutterMin
            // 
            resources.ApplyResources(this.labelShutterMin, "labelShutterMin");
            this.labelShutterMin.Name = "labelShutterMin";
            // 
            // spinEditShutterTime
            // 
            resources.ApplyResources(this.spinEditShutterTime, "spinEditShutterTime");
            this.spinEditShutterTime.Name = "spinEditShutterTime";
            this.spinEditShutterTime.Properties.AllowFocused = false;
            this.spinEditShutterTime.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditShutterTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditShutterTime.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditShutterTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.spinEditShutterTime.Properties.EditFormat.FormatString = "n2";
            this.spinEditShutterTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.spinEditShutterTime.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.spinEditShutterTime.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditShutterTime.Properties.Mask.MaskType")));
            this.spinEditShutterTime.Properties.MaxLength = 6;
            this.spinEditShutterTime.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.spinEditShutterTime.EditValueChanged += new System.EventHandler(this.spinEditShutterTime_EditValueChanged);
            // 
            // trackBarShutterTime
            // 
            resources.ApplyResources(this.trackBarShutterTime, "trackBarShutterTime");
            this.trackBarShutterTime.Name = "trackBarShutterTime";
            this.trackBarShutterTime.Properties.LargeChange = 166667;
            this.trackBarShutterTime.Properties.Maximum = 500000;
            this.trackBarShutterTime.Properties.SmallChange = 16667;
            this.trackBarShutterTime.Properties.TickFrequency = 16667;
            this.trackBarShutterTime.EditValueChanged += new System.EventHandler(this.trackBarShutterTime_EditValueChanged);
            // 
            // groupControlVideoModes
            // 
            this.groupControlVideoModes.Controls.Add(this.textEditResolution);
            this.groupControlVideoModes.Controls.Add(this.labelResolution);
            resources.ApplyResources(this.groupControlVideoModes, "groupControlVideoModes");
            this.groupControlVideoModes.Name = "groupControlVideoModes";
            // 
            // textEditResolution
            // 
            resources.ApplyResources(this.textEditResolution, "textEditResolution");
            this.textEditResolution.Name = "textEditResolution";
            this.textEditResolution.Properties.ReadOnly = true;
            // 
            // labelResolution
            // 
            resources.ApplyResources(this.labelResolution, "labelResolution");
            this.labelResolution.Name = "labelResolution";
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 99999;
            this.toolTipController1.InitialDelay = 100;
            // 
            // groupWhiteBalance
            // 
            this.groupWhiteBalance.Controls.Add(this.labelAutoWB);
            this.groupWhiteBalance.Controls.Add(this.labelGreen);
            this.groupWhiteBalance.Controls.Add(this.spinGreen);
            this.groupWhiteBalance.Controls.Add(this.buttonCalculateWB);
            this.groupWhiteBalance.Controls.Add(this.labelBlue);
            this.groupWhiteBalance.Controls.Add(this.labelRed);
            this.groupWhiteBalance.Controls.Add(this.spinBlue);
            this.groupWhiteBalance.Controls.Add(this.spinRed);
            this.groupWhiteBalance.Controls.Add(this.checkBox_AutoWB);
            resources.ApplyResources(this.groupWhiteBalance, "groupWhiteBalance");
            this.groupWhiteBalance.Name = "groupWhiteBalance";
            // 
            // labelAutoWB
            // 
            resources.ApplyResources(this.labelAutoWB, "labelAutoWB");
            this.labelAutoWB.Name = "labelAutoWB";
            // 
            // labelGreen
            // 
            resources.ApplyResources(this.labelGreen, "labelGreen");
            this.labelGreen.Name = "labelGreen";
            // 
            // spinGreen
            // 
            resources.ApplyResources(this.spinGreen, "spinGreen");
            this.spinGreen.Name = "spinGreen";
            this.spinGreen.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinGreen.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinGreen.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinGreen.Properties.Mask.EditMask = resources.GetString("spinGreen.Properties.Mask.EditMask");
            this.spinGreen.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinGreen.Properties.Mask.MaskType")));
            this.spinGreen.Properties.MaxLength = 10;
            this.spinGreen.Properties.MaxValue = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spinGreen.EditValueChanged += new System.EventHandler(this.spinWB_EditValueChanged);
            // 
            // buttonCalculateWB
            // 
            resources.ApplyResources(this.buttonCalculateWB, "buttonCalculateWB");
            this.buttonCalculateWB.Name = "buttonCalculateWB";
            this.buttonCalculateWB.Click += new System.EventHandler(this.buttonCalculateWB_Click);
            // 
            // labelBlue
            // 
            resources.ApplyResources(this.labelBlue, "labelBlue");
            this.labelBlue.Name = "labelBlue";
            // 
            // labelRed
            // 
            resources.ApplyResources(this.labelRed, "labelRed");
            this.labelRed.Name = "labelRed";
            // 
            // spinBlue
            // 
            resources.ApplyResources(this.spinBlue, "spinBlue");
            this.spinBlue.Name = "spinBlue";
            this.spinBlue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinBlue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinBlue.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinBlue.Properties.Mask.EditMask = resources.GetString("spinBlue.Properties.Mask.EditMask");
            this.spinBlue.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinBlue.Properties.Mask.MaskType")));
            this.spinBlue.Properties.MaxLength = 10;
            this.spinBlue.Properties.MaxValue = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spinBlue.EditValueChanged += new System.EventHandler(this.spinWB_EditValueChanged);
            // 
            // spinRed
            // 
            resources.ApplyResources(this.spinRed, "spinRed");
            this.spinRed.Name = "spinRed";
            this.spinRed.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinRed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinRed.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinRed.Properties.Mask.EditMask = resources.GetString("spinRed.Properties.Mask.EditMask");
            this.spinRed.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinRed.Properties.Mask.MaskType")));
            this.spinRed.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinRed.Properties.Mask.ShowPlaceHolders")));
            this.spinRed.Properties.MaxLength = 10;
            this.spinRed.Properties.MaxValue = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spinRed.EditValueChanged += new System.EventHandler(this.spinWB_EditValueChanged);
            // 
            // checkBox_AutoWB
            // 
            resources.ApplyResources(this.checkBox_AutoWB, "checkBox_AutoWB");
            this.checkBox_AutoWB.Name = "checkBox_AutoWB";
            this.checkBox_AutoWB.UseVisualStyleBackColor = true;
            this.checkBox_AutoWB.CheckedChanged += new System.EventHandler(this.checkBox_AutoWB_CheckedChanged);
            // 
            // TB2Settings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupWhiteBalance);
            this.Controls.Add(this.groupControlVideoModes);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupControlShutterTime);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TB2Settings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Settings_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlShutterTime)).EndInit();
            this.groupControlShutterTime.ResumeLayout(false);
            this.groupControlShutterTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShutterTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlVideoModes)).EndInit();
            this.groupControlVideoModes.ResumeLayout(false);
            this.groupControlVideoModes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWhiteBalance)).EndInit();
            this.groupWhiteBalance.ResumeLayout(false);
            this.groupWhiteBalance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGreen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBlue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRed.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.GroupControl groupControlShutterTime;
        private DevExpress.XtraEditors.LabelControl labelShutterMax;
        private DevExpress.XtraEditors.LabelControl labelShutterMin;
        private DevExpress.XtraEditors.SpinEdit spinEditShutterTime;
        private DevExpress.XtraEditors.TrackBarControl trackBarShutterTime;
        private DevExpress.XtraEditors.GroupControl groupControlVideoModes;
        private DevExpress.XtraEditors.LabelControl labelResolution;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.GroupControl groupWhiteBalance;
        private DevExpress.XtraEditors.LabelControl labelBlue;
        private DevExpress.XtraEditors.LabelControl labelRed;
        private DevExpress.XtraEditors.SpinEdit spinBlue;
        private DevExpress.XtraEditors.SpinEdit spinRed;
        private DevExpress.XtraEditors.LabelControl labelGreen;
        private DevExpress.XtraEditors.SpinEdit spinGreen;
        private System.Windows.Forms.CheckBox checkBox_AutoWB;
        private DevExpress.XtraEditors.SimpleButton buttonCalculateWB;
        private DevExpress.XtraEditors.LabelControl labelAutoWB;
        private DevExpress.XtraEditors.TextEdit textEditResolution;
    }
}
