using PluggableScannerBase;
namespace ScanboxUI
{
    partial class SBHHSettingCtrl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SBHHSettingCtrl));
            this.labelTestPattern = new DevExpress.XtraEditors.LabelControl();
            this.comboPattern = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.trackBarHandScanGain = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.trackBarHandScanBrightness = new DevExpress.XtraEditors.TrackBarControl();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController();
            this.comboBoxCaptureTest = new DevExpress.XtraEditors.ComboBoxEdit();
            this.buttonTestCapture = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelScannerControl = new DevExpress.XtraEditors.PanelControl();
            this.panelCaptureTest = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanGain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanBrightness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelScannerControl)).BeginInit();
            this.panelScannerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelCaptureTest)).BeginInit();
            this.panelCaptureTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTestPattern
            // 
            resources.ApplyResources(this.labelTestPattern, "labelTestPattern");
            this.labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelTestPattern.Name = "labelTestPattern";
            // 
            // comboPattern
            // 
            resources.ApplyResources(this.comboPattern, "comboPattern");
            this.comboPattern.Name = "comboPattern";
            this.comboPattern.Properties.AutoHeight = ((bool)(resources.GetObject("comboPattern.Properties.AutoHeight")));
            this.comboPattern.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPattern.Properties.Buttons"))))});
            this.comboPattern.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPattern.SelectedIndexChanged += new System.EventHandler(this.comboPattern_SelectedIndexChanged);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelControl4.Name = "labelControl4";
            // 
            // trackBarHandScanGain
            // 
            resources.ApplyResources(this.trackBarHandScanGain, "trackBarHandScanGain");
            this.trackBarHandScanGain.Name = "trackBarHandScanGain";
            this.trackBarHandScanGain.Properties.AutoSize = false;
            this.trackBarHandScanGain.Properties.LargeChange = 100;
            this.trackBarHandScanGain.Properties.Maximum = 1000;
            this.trackBarHandScanGain.Properties.SmallChange = 10;
            this.trackBarHandScanGain.Properties.TickFrequency = 100;
            this.trackBarHandScanGain.EditValueChanged += new System.EventHandler(this.trackBarHandScanGain_EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelControl5.Name = "labelControl5";
            // 
            // trackBarHandScanBrightness
            // 
            resources.ApplyResources(this.trackBarHandScanBrightness, "trackBarHandScanBrightness");
            this.trackBarHandScanBrightness.Name = "trackBarHandScanBrightness";
            this.trackBarHandScanBrightness.Properties.AutoSize = false;
            this.trackBarHandScanBrightness.Properties.LargeChange = 10;
            this.trackBarHandScanBrightness.Properties.Maximum = 100;
            this.trackBarHandScanBrightness.Properties.Minimum = 20;
            this.trackBarHandScanBrightness.Properties.TickFrequency = 10;
            this.trackBarHandScanBrightness.Value = 50;
            this.trackBarHandScanBrightness.EditValueChanged += new System.EventHandler(this.trackBarHandScanBrightness_EditValueChanged);
            // 
            // comboBoxCaptureTest
            // 
            resources.ApplyResources(this.comboBoxCaptureTest, "comboBoxCaptureTest");
            this.comboBoxCaptureTest.Name = "comboBoxCaptureTest";
            this.comboBoxCaptureTest.Properties.AutoComplete = false;
            this.comboBoxCaptureTest.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxCaptureTest.Properties.AutoHeight")));
            this.comboBoxCaptureTest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCaptureTest.Properties.Buttons"))))});
            this.comboBoxCaptureTest.Properties.EditValueChangedDelay = 50;
            this.comboBoxCaptureTest.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxCaptureTest.Properties.Items"),
            resources.GetString("comboBoxCaptureTest.Properties.Items1")});
            this.comboBoxCaptureTest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxCaptureTest.SelectedIndexChanged += new System.EventHandler(this.comboBoxCaptureTest_SelectedIndexChanged);
            // 
            // buttonTestCapture
            // 
            resources.ApplyResources(this.buttonTestCapture, "buttonTestCapture");
            this.buttonTestCapture.Appearance.Options.UseForeColor = true;
            this.buttonTestCapture.Image = global::ScanboxUI.Properties.Resources._16x16__camera;
            this.buttonTestCapture.Name = "buttonTestCapture";
            this.buttonTestCapture.Click += new System.EventHandler(this.buttonTestCapture_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl1.Name = "labelControl1";
            // 
            // panelScannerControl
            // 
            this.panelScannerControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelScannerControl.Controls.Add(this.comboPattern);
            this.panelScannerControl.Controls.Add(this.labelTestPattern);
            this.panelScannerControl.Controls.Add(this.trackBarHandScanBrightness);
            this.panelScannerControl.Controls.Add(this.labelControl5);
            this.panelScannerControl.Controls.Add(this.labelControl4);
            this.panelScannerControl.Controls.Add(this.trackBarHandScanGain);
            resources.ApplyResources(this.panelScannerControl, "panelScannerControl");
            this.panelScannerControl.Name = "panelScannerControl";
            // 
            // panelCaptureTest
            // 
            this.panelCaptureTest.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelCaptureTest.Controls.Add(this.comboBoxCaptureTest);
            this.panelCaptureTest.Controls.Add(this.labelControl1);
            this.panelCaptureTest.Controls.Add(this.buttonTestCapture);
            resources.ApplyResources(this.panelCaptureTest, "panelCaptureTest");
            this.panelCaptureTest.Name = "panelCaptureTest";
            // 
            // SBHHSettingCtrl
            // 
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("SBHHSettingCtrl.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelCaptureTest);
            this.Controls.Add(this.panelScannerControl);
            this.Name = "SBHHSettingCtrl";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.HHSettingCtrl_VisibleChanged);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SBHHSettingCtrl_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanGain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanBrightness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarHandScanBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelScannerControl)).EndInit();
            this.panelScannerControl.ResumeLayout(false);
            this.panelScannerControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelCaptureTest)).EndInit();
            this.panelCaptureTest.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        protected DevExpress.XtraEditors.LabelControl labelTestPattern;
        private DevExpress.XtraEditors.ComboBoxEdit comboPattern;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TrackBarControl trackBarHandScanGain;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TrackBarControl trackBarHandScanBrightness;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCaptureTest;
        private DevExpress.XtraEditors.SimpleButton buttonTestCapture;
        protected DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.PanelControl panelScannerControl;
        private DevExpress.XtraEditors.PanelControl panelCaptureTest;
    }
}
