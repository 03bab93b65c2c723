namespace LORBELIX
{
    partial class PostProcessCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostProcessCtrl));
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.groupControlOperations = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.erodeEdit = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.smoothEdit = new DevExpress.XtraEditors.SpinEdit();
            this.erodeButton = new DevExpress.XtraEditors.SimpleButton();
            this.smoothButton = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlDecimation = new DevExpress.XtraEditors.GroupControl();
            this.spinEditDecimationVertices = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlThresholdLow = new DevExpress.XtraEditors.LabelControl();
            this.labelControlThresholdHigh = new DevExpress.XtraEditors.LabelControl();
            this.trackBarControlContrastTolerance = new DevExpress.XtraEditors.TrackBarControl();
            this.labelPercent = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonDecimate = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlMeshing = new DevExpress.XtraEditors.GroupControl();
            this.checkIgnoreCutPlanes = new DevExpress.XtraEditors.CheckEdit();
            this.checkMarkerDetection = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.trackBarControlMeshDensity = new DevExpress.XtraEditors.TrackBarControl();
            this.simpleButtonBuild = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxGenerate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlCleanUp = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxCleanUp = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonDebTest = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlOperations)).BeginInit();
            this.groupControlOperations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.erodeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.smoothEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDecimation)).BeginInit();
            this.groupControlDecimation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDecimationVertices.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMeshing)).BeginInit();
            this.groupControlMeshing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkIgnoreCutPlanes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkMarkerDetection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxGenerate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCleanUp.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTipController
            // 
            this.toolTipController.Active = false;
            this.toolTipController.AutoPopDelay = 5000000;
            this.toolTipController.InitialDelay = 1000;
            this.toolTipController.ReshowDelay = 1000;
            // 
            // groupControlOperations
            // 
            this.groupControlOperations.Controls.Add(this.labelControl2);
            this.groupControlOperations.Controls.Add(this.erodeEdit);
            this.groupControlOperations.Controls.Add(this.labelControl1);
            this.groupControlOperations.Controls.Add(this.smoothEdit);
            this.groupControlOperations.Controls.Add(this.erodeButton);
            this.groupControlOperations.Controls.Add(this.smoothButton);
            resources.ApplyResources(this.groupControlOperations, "groupControlOperations");
            this.groupControlOperations.Name = "groupControlOperations";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.Name = "labelControl2";
            // 
            // erodeEdit
            // 
            resources.ApplyResources(this.erodeEdit, "erodeEdit");
            this.erodeEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Erosion", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.erodeEdit.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Erosion;
            this.erodeEdit.Name = "erodeEdit";
            this.erodeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.erodeEdit.Properties.IsFloatValue = false;
            this.erodeEdit.Properties.Mask.EditMask = resources.GetString("erodeEdit.Properties.Mask.EditMask");
            this.erodeEdit.Properties.MaxLength = 3;
            this.erodeEdit.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.erodeEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.Name = "labelControl1";
            // 
            // smoothEdit
            // 
            resources.ApplyResources(this.smoothEdit, "smoothEdit");
            this.smoothEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Smoothing", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.smoothEdit.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Smoothing;
            this.smoothEdit.Name = "smoothEdit";
            this.smoothEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.smoothEdit.Properties.IsFloatValue = false;
            this.smoothEdit.Properties.Mask.EditMask = resources.GetString("smoothEdit.Properties.Mask.EditMask");
            this.smoothEdit.Properties.MaxLength = 3;
            this.smoothEdit.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.smoothEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // erodeButton
            // 
            resources.ApplyResources(this.erodeButton, "erodeButton");
            this.erodeButton.Image = global::LORBELIX.Properties.Resources._16x16_erode;
            this.erodeButton.Name = "erodeButton";
            this.erodeButton.Click += new System.EventHandler(this.erodeButton_Click);
            // 
            // smoothButton
            // 
            resources.ApplyResources(this.smoothButton, "smoothButton");
            this.smoothButton.Image = global::LORBELIX.Properties.Resources._16x16_smooth;
            this.smoothButton.Name = "smoothButton";
            this.smoothButton.Click += new System.EventHandler(this.smoothButton_Click);
            // 
            // groupControlDecimation
            // 
            this.groupControlDecimation.Controls.Add(this.spinEditDecimationVertices);
            this.groupControlDecimation.Controls.Add(this.labelControl3);
            this.groupControlDecimation.Controls.Add(this.labelControlThresholdLow);
            this.groupControlDecimation.Controls.Add(this.labelControlThresholdHigh);
            this.groupControlDecimation.Controls.Add(this.trackBarControlContrastTolerance);
            this.groupControlDecimation.Controls.Add(this.labelPercent);
            this.groupControlDecimation.Controls.Add(this.simpleButtonDecimate);
            resources.ApplyResources(this.groupControlDecimation, "groupControlDecimation");
            this.groupControlDecimation.Name = "groupControlDecimation";
            // 
            // spinEditDecimationVertices
            // 
            resources.ApplyResources(this.spinEditDecimationVertices, "spinEditDecimationVertices");
            this.spinEditDecimationVertices.Name = "spinEditDecimationVertices";
            this.spinEditDecimationVertices.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditDecimationVertices.Properties.IsFloatValue = false;
            this.spinEditDecimationVertices.Properties.Mask.EditMask = resources.GetString("spinEditDecimationVertices.Properties.Mask.EditMask");
            this.spinEditDecimationVertices.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditDecimationVertices.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spinEditDecimationVertices.EditValueChanged += new System.EventHandler(this.spinEditDecimationVertices_EditValueChanged);
            this.spinEditDecimationVertices.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spinEditDecimationVertices_KeyDown);
            this.spinEditDecimationVertices.Leave += new System.EventHandler(this.spinEditDecimationVertices_Leave);
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControlThresholdLow
            // 
            resources.ApplyResources(this.labelControlThresholdLow, "labelControlThresholdLow");
            this.labelControlThresholdLow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlThresholdLow.Name = "labelControlThresholdLow";
            // 
            // labelControlThresholdHigh
            // 
            resources.ApplyResources(this.labelControlThresholdHigh, "labelControlThresholdHigh");
            this.labelControlThresholdHigh.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlThresholdHigh.Name = "labelControlThresholdHigh";
            // 
            // trackBarControlContrastTolerance
            // 
            resources.ApplyResources(this.trackBarControlContrastTolerance, "trackBarControlContrastTolerance");
            this.trackBarControlContrastTolerance.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::LORBELIX.Properties.Settings.Default, "Processing_MeshDecimationResolution", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.trackBarControlContrastTolerance.Name = "trackBarControlContrastTolerance";
            this.trackBarControlContrastTolerance.Properties.AutoSize = false;
            this.trackBarControlContrastTolerance.Properties.LargeChange = 10;
            this.trackBarControlContrastTolerance.Properties.Maximum = 95;
            this.trackBarControlContrastTolerance.Properties.Minimum = 5;
            this.trackBarControlContrastTolerance.Properties.TickFrequency = 5;
            this.trackBarControlContrastTolerance.Value = global::LORBELIX.Properties.Settings.Default.Processing_MeshDecimationResolution;
            this.trackBarControlContrastTolerance.ValueChanged += new System.EventHandler(this.trackBarControlContrastTolerance_ValueChanged);
            // 
            // labelPercent
            // 
            resources.ApplyResources(this.labelPercent, "labelPercent");
            this.labelPercent.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelPercent.Name = "labelPercent";
            // 
            // simpleButtonDecimate
            // 
            resources.ApplyResources(this.simpleButtonDecimate, "simpleButtonDecimate");
            this.simpleButtonDecimate.Image = global::LORBELIX.Properties.Resources._32x32_decimate;
            this.simpleButtonDecimate.Name = "simpleButtonDecimate";
            this.simpleButtonDecimate.Click += new System.EventHandler(this.simpleButtonDecimate_Click);
            // 
            // groupControlMeshing
            // 
            this.groupControlMeshing.Controls.Add(this.checkIgnoreCutPlanes);
            this.groupControlMeshing.Controls.Add(this.checkMarkerDetection);
            this.groupControlMeshing.Controls.Add(this.labelControl5);
            this.groupControlMeshing.Controls.Add(this.trackBarControlMeshDensity);
            this.groupControlMeshing.Controls.Add(this.simpleButtonBuild);
            this.groupControlMeshing.Controls.Add(this.labelControl4);
            this.groupControlMeshing.Controls.Add(this.comboBoxGenerate);
            this.groupControlMeshing.Controls.Add(this.labelControlCleanUp);
            this.groupControlMeshing.Controls.Add(this.comboBoxCleanUp);
            resources.ApplyResources(this.groupControlMeshing, "groupControlMeshing");
            this.groupControlMeshing.Name = "groupControlMeshing";
            // 
            // checkIgnoreCutPlanes
            // 
            resources.ApplyResources(this.checkIgnoreCutPlanes, "checkIgnoreCutPlanes");
            this.checkIgnoreCutPlanes.Name = "checkIgnoreCutPlanes";
            this.checkIgnoreCutPlanes.Properties.Caption = resources.GetString("checkIgnoreCutPlanes.Properties.Caption");
            this.checkIgnoreCutPlanes.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkIgnoreCutPlanes.Properties.GlyphAlignment")));
            // 
            // checkMarkerDetection
            // 
            resources.ApplyResources(this.checkMarkerDetection, "checkMarkerDetection");
            this.checkMarkerDetection.Name = "checkMarkerDetection";
            this.checkMarkerDetection.Properties.Caption = resources.GetString("checkMarkerDetection.Properties.Caption");
            this.checkMarkerDetection.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkMarkerDetection.Properties.GlyphAlignment")));
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl5.Name = "labelControl5";
            // 
            // trackBarControlMeshDensity
            // 
            resources.ApplyResources(this.trackBarControlMeshDensity, "trackBarControlMeshDensity");
            this.trackBarControlMeshDensity.Name = "trackBarControlMeshDensity";
            this.trackBarControlMeshDensity.Properties.AutoSize = false;
            this.trackBarControlMeshDensity.Properties.LargeChange = 10;
            this.trackBarControlMeshDensity.Properties.Maximum = 100;
            this.trackBarControlMeshDensity.Properties.Minimum = 5;
            this.trackBarControlMeshDensity.Properties.TickFrequency = 5;
            this.trackBarControlMeshDensity.Value = 10;
            this.trackBarControlMeshDensity.ValueChanged += new System.EventHandler(this.trackBarControlMeshDensity_ValueChanged);
            // 
            // simpleButtonBuild
            // 
            resources.ApplyResources(this.simpleButtonBuild, "simpleButtonBuild");
            this.simpleButtonBuild.Image = global::LORBELIX.Properties.Resources._32x32_regenerate;
            this.simpleButtonBuild.Name = "simpleButtonBuild";
            this.simpleButtonBuild.Click += new System.EventHandler(this.simpleButtonBuild_Click);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl4.Name = "labelControl4";
            // 
            // comboBoxGenerate
            // 
            resources.ApplyResources(this.comboBoxGenerate, "comboBoxGenerate");
            this.comboBoxGenerate.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", global::LORBELIX.Properties.Settings.Default, "Processing_Generation_Type", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxGenerate.Name = "comboBoxGenerate";
            this.comboBoxGenerate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxGenerate.Properties.Buttons"))))});
            this.comboBoxGenerate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // labelControlCleanUp
            // 
            resources.ApplyResources(this.labelControlCleanUp, "labelControlCleanUp");
            this.labelControlCleanUp.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlCleanUp.Name = "labelControlCleanUp";
            // 
            // comboBoxCleanUp
            // 
            resources.ApplyResources(this.comboBoxCleanUp, "comboBoxCleanUp");
            this.comboBoxCleanUp.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", global::LORBELIX.Properties.Settings.Default, "Processing_Generation_CleanUp", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxCleanUp.Name = "comboBoxCleanUp";
            this.comboBoxCleanUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCleanUp.Properties.Buttons"))))});
            this.comboBoxCleanUp.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxCleanUp.SelectedIndexChanged += new System.EventHandler(this.comboBoxCleanUp_SelectedIndexChanged);
            // 
            // simpleButtonDebTest
            // 
            resources.ApplyResources(this.simpleButtonDebTest, "simpleButtonDebTest");
            this.simpleButtonDebTest.Name = "simpleButtonDebTest";
            this.simpleButtonDebTest.Click += new System.EventHandler(this.simpleButtonDebTest_Click);
            // 
            // PostProcessCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.simpleButtonDebTest);
            this.Controls.Add(this.groupControlDecimation);
            this.Controls.Add(this.groupControlOperations);
            this.Controls.Add(this.groupControlMeshing);
            this.Name = "PostProcessCtrl";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.PostProcessCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlOperations)).EndInit();
            this.groupControlOperations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.erodeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.smoothEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDecimation)).EndInit();
            this.groupControlDecimation.ResumeLayout(false);
            this.groupControlDecimation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDecimationVertices.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMeshing)).EndInit();
            this.groupControlMeshing.ResumeLayout(false);
            this.groupControlMeshing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkIgnoreCutPlanes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkMarkerDetection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxGenerate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCleanUp.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl groupControlOperations;
        private DevExpress.XtraEditors.SimpleButton erodeButton;
        private DevExpress.XtraEditors.SimpleButton smoothButton;
        private DevExpress.XtraEditors.GroupControl groupControlDecimation;
        private DevExpress.XtraEditors.LabelControl labelPercent;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDecimate;
        private DevExpress.XtraEditors.SpinEdit smoothEdit;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit erodeEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TrackBarControl trackBarControlContrastTolerance;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraEditors.LabelControl labelControlThresholdLow;
        private DevExpress.XtraEditors.LabelControl labelControlThresholdHigh;
        private DevExpress.XtraEditors.SpinEdit spinEditDecimationVertices;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.GroupControl groupControlMeshing;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxGenerate;
        private DevExpress.XtraEditors.LabelControl labelControlCleanUp;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCleanUp;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBuild;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TrackBarControl trackBarControlMeshDensity;
        private DevExpress.XtraEditors.CheckEdit checkMarkerDetection;
        private DevExpress.XtraEditors.CheckEdit checkIgnoreCutPlanes;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDebTest;
    }
}
