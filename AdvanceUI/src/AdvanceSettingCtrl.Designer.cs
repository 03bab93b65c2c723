namespace AdvanceUI
{
    partial class AdvanceSettingCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvanceSettingCtrl));
            this.labelTestPattern = new DevExpress.XtraEditors.LabelControl();
            this.gammaTrackBar = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.labelBrightness = new DevExpress.XtraEditors.LabelControl();
            this.labelControlExposure = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxExposure = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboPattern = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxCaptureTest = new DevExpress.XtraEditors.ComboBoxEdit();
            this.buttonTestCapture = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gammaTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gammaTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxExposure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTestPattern
            // 
            this.labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelTestPattern, "labelTestPattern");
            this.labelTestPattern.Name = "labelTestPattern";
            // 
            // gammaTrackBar
            // 
            resources.ApplyResources(this.gammaTrackBar, "gammaTrackBar");
            this.gammaTrackBar.Name = "gammaTrackBar";
            // 
            // gammaTrackBar.Properties
            // 
            this.gammaTrackBar.Properties.LargeChange = 10;
            this.gammaTrackBar.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            this.gammaTrackBar.Value = 10;
            this.gammaTrackBar.ValueChanged += new System.EventHandler(this.gammaTrackBar_ValueChanged);
            // 
            // labelBrightness
            // 
            this.labelBrightness.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelBrightness, "labelBrightness");
            this.labelBrightness.Name = "labelBrightness";
            // 
            // labelControlExposure
            // 
            this.labelControlExposure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControlExposure, "labelControlExposure");
            this.labelControlExposure.Name = "labelControlExposure";
            // 
            // comboBoxExposure
            // 
            resources.ApplyResources(this.comboBoxExposure, "comboBoxExposure");
            this.comboBoxExposure.Name = "comboBoxExposure";
            // 
            // comboBoxExposure.Properties
            // 
            this.comboBoxExposure.Properties.AutoComplete = false;
            this.comboBoxExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxExposure.Properties.Buttons"))))});
            this.comboBoxExposure.Properties.EditValueChangedDelay = 50;
            this.comboBoxExposure.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxExposure_KeyDown);
            this.comboBoxExposure.LostFocus += new System.EventHandler(this.comboBoxExposure_LostFocus);
            this.comboBoxExposure.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboBoxExposure_EditValueChanging);
            this.comboBoxExposure.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.comboBoxExposure_Closed);
            // 
            // comboPattern
            // 
            resources.ApplyResources(this.comboPattern, "comboPattern");
            this.comboPattern.Name = "comboPattern";
            // 
            // comboPattern.Properties
            // 
            this.comboPattern.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPattern.Properties.Buttons"))))});
            this.comboPattern.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboPattern.SelectedIndexChanged += new System.EventHandler(this.comboPattern_SelectedIndexChanged);
            // 
            // comboBoxCaptureTest
            // 
            resources.ApplyResources(this.comboBoxCaptureTest, "comboBoxCaptureTest");
            this.comboBoxCaptureTest.Name = "comboBoxCaptureTest";
            // 
            // comboBoxCaptureTest.Properties
            // 
            this.comboBoxCaptureTest.Properties.AutoComplete = false;
            this.comboBoxCaptureTest.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxCaptureTest.Properties.AutoHeight")));
            this.comboBoxCaptureTest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCaptureTest.Properties.Buttons"))))});
            this.comboBoxCaptureTest.Properties.EditValueChangedDelay = 50;
            this.comboBoxCaptureTest.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxCaptureTest.Properties.Items"),
            resources.GetString("comboBoxCaptureTest.Properties.Items1")});
            this.comboBoxCaptureTest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxCaptureTest.SelectedIndexChanged += new System.EventHandler(this.comboBoxCaptureTest_SelectedIndexChanged);
            // 
            // buttonTestCapture
            // 
            resources.ApplyResources(this.buttonTestCapture, "buttonTestCapture");
            this.buttonTestCapture.Appearance.Options.UseForeColor = true;
            this.buttonTestCapture.Image = global::AdvanceUI.Properties.Resources._16x16__camera;
            this.buttonTestCapture.Name = "buttonTestCapture";
            this.buttonTestCapture.Click += new System.EventHandler(this.buttonTestCapture_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // AdvanceSettingCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.comboBoxCaptureTest);
            this.Controls.Add(this.buttonTestCapture);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.comboPattern);
            this.Controls.Add(this.labelBrightness);
            this.Controls.Add(this.gammaTrackBar);
            this.Controls.Add(this.labelTestPattern);
            this.Controls.Add(this.comboBoxExposure);
            this.Controls.Add(this.labelControlExposure);
            this.Name = "AdvanceSettingCtrl";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.AdvanceSettingCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.gammaTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gammaTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxExposure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.XtraEditors.LabelControl labelControlExposure;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxExposure;
        protected DevExpress.XtraEditors.LabelControl labelTestPattern;
        protected DevExpress.XtraEditors.ZoomTrackBarControl gammaTrackBar;
        protected DevExpress.XtraEditors.LabelControl labelBrightness;
        private DevExpress.XtraEditors.ComboBoxEdit comboPattern;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCaptureTest;
        private DevExpress.XtraEditors.SimpleButton buttonTestCapture;
        protected DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
