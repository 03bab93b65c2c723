namespace AdvanceUI
{
    partial class SpinnakerSettings
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.GroupControl groupControlShutterTime;
        private DevExpress.XtraEditors.LabelControl labelShutterMax;
        private DevExpress.XtraEditors.LabelControl labelShutterMin;
        private DevExpress.XtraEditors.SpinEdit spinEditShutterTime;
        private DevExpress.XtraEditors.TrackBarControl trackBarShutterTime;
        private DevExpress.XtraEditors.GroupControl groupControlVideoModes;
        private DevExpress.XtraEditors.LabelControl labelFrameRate;
        private DevExpress.XtraEditors.LabelControl labelPixelFormat;
        private DevExpress.XtraEditors.LabelControl labelResolution;
        private DevExpress.XtraEditors.ComboBoxEdit comboVideoMode;
        private DevExpress.XtraEditors.ComboBoxEdit comboPixelFormat;
        private DevExpress.XtraEditors.ComboBoxEdit comboResolution;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.LabelControl labelResolutionWarning;
        private DevExpress.XtraEditors.LabelControl labelTemperature;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpinnakerSettings));
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlShutterTime = new DevExpress.XtraEditors.GroupControl();
            this.labelShutterMax = new DevExpress.XtraEditors.LabelControl();
            this.labelShutterMin = new DevExpress.XtraEditors.LabelControl();
            this.spinEditShutterTime = new DevExpress.XtraEditors.SpinEdit();
            this.trackBarShutterTime = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlVideoModes = new DevExpress.XtraEditors.GroupControl();
            this.comboResolution = new DevExpress.XtraEditors.ComboBoxEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.comboPixelFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboVideoMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelFrameRate = new DevExpress.XtraEditors.LabelControl();
            this.labelPixelFormat = new DevExpress.XtraEditors.LabelControl();
            this.labelResolution = new DevExpress.XtraEditors.LabelControl();
            this.labelResolutionWarning = new DevExpress.XtraEditors.LabelControl();
            this.labelTemperature = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlShutterTime)).BeginInit();
            this.groupControlShutterTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShutterTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlVideoModes)).BeginInit();
            this.groupControlVideoModes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPixelFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboVideoMode.Properties)).BeginInit();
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
            this.spinEditShutterTime.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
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
            this.groupControlVideoModes.Controls.Add(this.comboResolution);
            this.groupControlVideoModes.Controls.Add(this.comboPixelFormat);
            this.groupControlVideoModes.Controls.Add(this.comboVideoMode);
            this.groupControlVideoModes.Controls.Add(this.labelFrameRate);
            this.groupControlVideoModes.Controls.Add(this.labelPixelFormat);
            this.groupControlVideoModes.Controls.Add(this.labelResolution);
            resources.ApplyResources(this.groupControlVideoModes, "groupControlVideoModes");
            this.groupControlVideoModes.Name = "groupControlVideoModes";
            // 
            // comboResolution
            // 
            resources.ApplyResources(this.comboResolution, "comboResolution");
            this.comboResolution.Name = "comboResolution";
            this.comboResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboResolution.Properties.Buttons"))))});
            this.comboResolution.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboResolution.ToolTipController = this.toolTipController1;
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 99999;
            this.toolTipController1.InitialDelay = 100;
            // 
            // comboPixelFormat
            // 
            resources.ApplyResources(this.comboPixelFormat, "comboPixelFormat");
            this.comboPixelFormat.Name = "comboPixelFormat";
            this.comboPixelFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPixelFormat.Properties.Buttons"))))});
            this.comboPixelFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPixelFormat.ToolTipController = this.toolTipController1;
            this.comboPixelFormat.SelectedIndexChanged += new System.EventHandler(this.comboPixelFormat_SelectedIndexChanged);
            // 
            // comboVideoMode
            // 
            resources.ApplyResources(this.comboVideoMode, "comboVideoMode");
            this.comboVideoMode.Name = "comboVideoMode";
            this.comboVideoMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboVideoMode.Properties.Buttons"))))});
            this.comboVideoMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboVideoMode.ToolTipController = this.toolTipController1;
            this.comboVideoMode.SelectedIndexChanged += new System.EventHandler(this.comboVideoMode_SelectedIndexChanged);
            // 
            // labelFrameRate
            // 
            resources.ApplyResources(this.labelFrameRate, "labelFrameRate");
            this.labelFrameRate.Name = "labelFrameRate";
            // 
            // labelPixelFormat
            // 
            resources.ApplyResources(this.labelPixelFormat, "labelPixelFormat");
            this.labelPixelFormat.Name = "labelPixelFormat";
            // 
            // labelResolution
            // 
            resources.ApplyResources(this.labelResolution, "labelResolution");
            this.labelResolution.Name = "labelResolution";
            // 
            // labelResolutionWarning
            // 
            this.labelResolutionWarning.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelResolutionWarning.Appearance.ForeColor")));
            resources.ApplyResources(this.labelResolutionWarning, "labelResolutionWarning");
            this.labelResolutionWarning.Name = "labelResolutionWarning";
            // 
            // labelTemperature
            // 
            resources.ApplyResources(this.labelTemperature, "labelTemperature");
            this.labelTemperature.Name = "labelTemperature";
            // 
            // SpinnakerSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelTemperature);
            this.Controls.Add(this.labelResolutionWarning);
            this.Controls.Add(this.groupControlVideoModes);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupControlShutterTime);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpinnakerSettings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PTGreySettings_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlShutterTime)).EndInit();
            this.groupControlShutterTime.ResumeLayout(false);
            this.groupControlShutterTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShutterTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlVideoModes)).EndInit();
            this.groupControlVideoModes.ResumeLayout(false);
            this.groupControlVideoModes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPixelFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboVideoMode.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
