namespace LORBELIX
{
    partial class SettingsTab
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsTab));
            this.ProjectPath = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlPaths = new DevExpress.XtraEditors.GroupControl();
            this.labelScriptPath = new DevExpress.XtraEditors.LabelControl();
            this.ScriptPath = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.LogPath = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.ScannerPath = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlMeshing = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxSmoothFilterType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkLiveScanAudio = new DevExpress.XtraEditors.CheckEdit();
            this.checkAutoRecenter = new DevExpress.XtraEditors.CheckEdit();
            this.checkDeleteImages = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlThreshold = new DevExpress.XtraEditors.LabelControl();
            this.trackBarControlContrastTolerance = new DevExpress.XtraEditors.TrackBarControl();
            this.checkMeshAutoLoad = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlMeshSmoothing = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.TestingTab = new DevExpress.XtraTab.XtraTabControl();
            this.tabGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButtonPowerIdle = new DevExpress.XtraEditors.SimpleButton();
            this.groupApplication = new DevExpress.XtraEditors.GroupControl();
            this.comboLanguage = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelLanguage = new DevExpress.XtraEditors.LabelControl();
            this.advancedCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlMeshExport = new DevExpress.XtraEditors.GroupControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditScaleFactor = new DevExpress.XtraEditors.SpinEdit();
            this.meshExportRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.unitsComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.flipVerticalCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.recenterCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxRotaryDriver = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxFineAlignType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.RestoreDefaultsButton = new DevExpress.XtraEditors.SimpleButton();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ProjectPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPaths)).BeginInit();
            this.groupControlPaths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScriptPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScannerPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMeshing)).BeginInit();
            this.groupControlMeshing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSmoothFilterType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLiveScanAudio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoRecenter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDeleteImages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkMeshAutoLoad.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestingTab)).BeginInit();
            this.TestingTab.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupApplication)).BeginInit();
            this.groupApplication.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboLanguage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMeshExport)).BeginInit();
            this.groupControlMeshExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditScaleFactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meshExportRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unitsComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flipVerticalCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recenterCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRotaryDriver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFineAlignType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ProjectPath
            // 
            resources.ApplyResources(this.ProjectPath, "ProjectPath");
            this.ProjectPath.Name = "ProjectPath";
            this.ProjectPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ProjectPath.Properties.Buttons"))))});
            this.ProjectPath.Properties.ReadOnly = true;
            this.ProjectPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Path_ButtonClick);
            // 
            // groupControlPaths
            // 
            this.groupControlPaths.Controls.Add(this.labelScriptPath);
            this.groupControlPaths.Controls.Add(this.ScriptPath);
            this.groupControlPaths.Controls.Add(this.labelControl4);
            this.groupControlPaths.Controls.Add(this.LogPath);
            this.groupControlPaths.Controls.Add(this.labelControl2);
            this.groupControlPaths.Controls.Add(this.labelControl1);
            this.groupControlPaths.Controls.Add(this.ScannerPath);
            this.groupControlPaths.Controls.Add(this.ProjectPath);
            resources.ApplyResources(this.groupControlPaths, "groupControlPaths");
            this.groupControlPaths.Name = "groupControlPaths";
            // 
            // labelScriptPath
            // 
            this.labelScriptPath.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelScriptPath, "labelScriptPath");
            this.labelScriptPath.Name = "labelScriptPath";
            // 
            // ScriptPath
            // 
            resources.ApplyResources(this.ScriptPath, "ScriptPath");
            this.ScriptPath.Name = "ScriptPath";
            this.ScriptPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ScriptPath.Properties.Buttons"))))});
            this.ScriptPath.Properties.ReadOnly = true;
            this.ScriptPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Path_ButtonClick);
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // LogPath
            // 
            resources.ApplyResources(this.LogPath, "LogPath");
            this.LogPath.Name = "LogPath";
            this.LogPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("LogPath.Properties.Buttons"))))});
            this.LogPath.Properties.ReadOnly = true;
            this.LogPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Path_ButtonClick);
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // ScannerPath
            // 
            resources.ApplyResources(this.ScannerPath, "ScannerPath");
            this.ScannerPath.Name = "ScannerPath";
            this.ScannerPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ScannerPath.Properties.Buttons"))))});
            this.ScannerPath.Properties.ReadOnly = true;
            this.ScannerPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Path_ButtonClick);
            // 
            // groupControlMeshing
            // 
            this.groupControlMeshing.Controls.Add(this.comboBoxSmoothFilterType);
            this.groupControlMeshing.Controls.Add(this.checkLiveScanAudio);
            this.groupControlMeshing.Controls.Add(this.checkAutoRecenter);
            this.groupControlMeshing.Controls.Add(this.checkDeleteImages);
            this.groupControlMeshing.Controls.Add(this.labelControlThreshold);
            this.groupControlMeshing.Controls.Add(this.trackBarControlContrastTolerance);
            this.groupControlMeshing.Controls.Add(this.checkMeshAutoLoad);
            this.groupControlMeshing.Controls.Add(this.labelControl6);
            this.groupControlMeshing.Controls.Add(this.labelControlMeshSmoothing);
            this.groupControlMeshing.Controls.Add(this.labelControl5);
            resources.ApplyResources(this.groupControlMeshing, "groupControlMeshing");
            this.groupControlMeshing.Name = "groupControlMeshing";
            // 
            // comboBoxSmoothFilterType
            // 
            resources.ApplyResources(this.comboBoxSmoothFilterType, "comboBoxSmoothFilterType");
            this.comboBoxSmoothFilterType.Name = "comboBoxSmoothFilterType";
            this.comboBoxSmoothFilterType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSmoothFilterType.Properties.Buttons"))))});
            this.comboBoxSmoothFilterType.Properties.DropDownRows = 10;
            this.comboBoxSmoothFilterType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxSmoothFilterType.Properties.Items"),
            resources.GetString("comboBoxSmoothFilterType.Properties.Items1"),
            resources.GetString("comboBoxSmoothFilterType.Properties.Items2")});
            this.comboBoxSmoothFilterType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // checkLiveScanAudio
            // 
            this.checkLiveScanAudio.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Scanning_MotionDetector_EnableAudio", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkLiveScanAudio.EditValue = global::LORBELIX.Properties.Settings.Default.Scanning_MotionDetector_EnableAudio;
            resources.ApplyResources(this.checkLiveScanAudio, "checkLiveScanAudio");
            this.checkLiveScanAudio.Name = "checkLiveScanAudio";
            this.checkLiveScanAudio.Properties.Appearance.Options.UseTextOptions = true;
            this.checkLiveScanAudio.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkLiveScanAudio.Properties.Caption = resources.GetString("checkLiveScanAudio.Properties.Caption");
            this.checkLiveScanAudio.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkLiveScanAudio.Properties.GlyphAlignment")));
            // 
            // checkAutoRecenter
            // 
            this.checkAutoRecenter.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Scanning_Auto_Recenter", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkAutoRecenter.EditValue = global::LORBELIX.Properties.Settings.Default.Scanning_Auto_Recenter;
            resources.ApplyResources(this.checkAutoRecenter, "checkAutoRecenter");
            this.checkAutoRecenter.Name = "checkAutoRecenter";
            this.checkAutoRecenter.Properties.Appearance.Options.UseTextOptions = true;
            this.checkAutoRecenter.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkAutoRecenter.Properties.Caption = resources.GetString("checkAutoRecenter.Properties.Caption");
            this.checkAutoRecenter.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkAutoRecenter.Properties.GlyphAlignment")));
            // 
            // checkDeleteImages
            // 
            resources.ApplyResources(this.checkDeleteImages, "checkDeleteImages");
            this.checkDeleteImages.Name = "checkDeleteImages";
            this.checkDeleteImages.Properties.Appearance.Options.UseTextOptions = true;
            this.checkDeleteImages.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkDeleteImages.Properties.Caption = resources.GetString("checkDeleteImages.Properties.Caption");
            this.checkDeleteImages.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkDeleteImages.Properties.GlyphAlignment")));
            // 
            // labelControlThreshold
            // 
            resources.ApplyResources(this.labelControlThreshold, "labelControlThreshold");
            this.labelControlThreshold.Name = "labelControlThreshold";
            // 
            // trackBarControlContrastTolerance
            // 
            resources.ApplyResources(this.trackBarControlContrastTolerance, "trackBarControlContrastTolerance");
            this.trackBarControlContrastTolerance.Name = "trackBarControlContrastTolerance";
            this.trackBarControlContrastTolerance.Properties.AutoSize = false;
            this.trackBarControlContrastTolerance.Properties.LargeChange = 10;
            this.trackBarControlContrastTolerance.Properties.Maximum = 110;
            this.trackBarControlContrastTolerance.Properties.Minimum = 5;
            this.trackBarControlContrastTolerance.Properties.TickFrequency = 5;
            this.trackBarControlContrastTolerance.Value = 5;
            this.trackBarControlContrastTolerance.EditValueChanged += new System.EventHandler(this.trackBarControlContrastTolerance_EditValueChanged);
            this.trackBarControlContrastTolerance.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarControlContrastTolerance_MouseDown);
            this.trackBarControlContrastTolerance.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trackBarControlContrastTolerance_MouseMove);
            // 
            // checkMeshAutoLoad
            // 
            this.checkMeshAutoLoad.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Generation_AutoLoadMesh", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkMeshAutoLoad.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Generation_AutoLoadMesh;
            resources.ApplyResources(this.checkMeshAutoLoad, "checkMeshAutoLoad");
            this.checkMeshAutoLoad.Name = "checkMeshAutoLoad";
            this.checkMeshAutoLoad.Properties.Appearance.Options.UseTextOptions = true;
            this.checkMeshAutoLoad.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkMeshAutoLoad.Properties.Caption = resources.GetString("checkMeshAutoLoad.Properties.Caption");
            this.checkMeshAutoLoad.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkMeshAutoLoad.Properties.GlyphAlignment")));
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControlMeshSmoothing
            // 
            this.labelControlMeshSmoothing.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControlMeshSmoothing, "labelControlMeshSmoothing");
            this.labelControlMeshSmoothing.Name = "labelControlMeshSmoothing";
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // TestingTab
            // 
            resources.ApplyResources(this.TestingTab, "TestingTab");
            this.TestingTab.Name = "TestingTab";
            this.TestingTab.SelectedTabPage = this.tabGeneral;
            this.TestingTab.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabGeneral});
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.simpleButtonPowerIdle);
            this.tabGeneral.Controls.Add(this.groupApplication);
            this.tabGeneral.Controls.Add(this.groupControlMeshExport);
            this.tabGeneral.Controls.Add(this.groupControl1);
            this.tabGeneral.Controls.Add(this.RestoreDefaultsButton);
            this.tabGeneral.Controls.Add(this.groupControlPaths);
            this.tabGeneral.Controls.Add(this.groupControlMeshing);
            this.tabGeneral.Name = "tabGeneral";
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            // 
            // simpleButtonPowerIdle
            // 
            this.simpleButtonPowerIdle.Appearance.Options.UseTextOptions = true;
            this.simpleButtonPowerIdle.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.simpleButtonPowerIdle, "simpleButtonPowerIdle");
            this.simpleButtonPowerIdle.Name = "simpleButtonPowerIdle";
            this.simpleButtonPowerIdle.Click += new System.EventHandler(this.simpleButtonPowerIdle_Click);
            // 
            // groupApplication
            // 
            this.groupApplication.Controls.Add(this.comboLanguage);
            this.groupApplication.Controls.Add(this.labelLanguage);
            this.groupApplication.Controls.Add(this.advancedCheckbox);
            resources.ApplyResources(this.groupApplication, "groupApplication");
            this.groupApplication.Name = "groupApplication";
            // 
            // comboLanguage
            // 
            resources.ApplyResources(this.comboLanguage, "comboLanguage");
            this.comboLanguage.Name = "comboLanguage";
            this.comboLanguage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboLanguage.Properties.Buttons"))))});
            this.comboLanguage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboLanguage.SelectedIndexChanged += new System.EventHandler(this.comboLanguage_SelectedIndexChanged);
            // 
            // labelLanguage
            // 
            this.labelLanguage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelLanguage, "labelLanguage");
            this.labelLanguage.Name = "labelLanguage";
            // 
            // advancedCheckbox
            // 
            resources.ApplyResources(this.advancedCheckbox, "advancedCheckbox");
            this.advancedCheckbox.Name = "advancedCheckbox";
            this.advancedCheckbox.Properties.Appearance.Options.UseTextOptions = true;
            this.advancedCheckbox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.advancedCheckbox.Properties.Caption = resources.GetString("advancedCheckbox.Properties.Caption");
            this.advancedCheckbox.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("advancedCheckbox.Properties.GlyphAlignment")));
            this.advancedCheckbox.EditValueChanged += new System.EventHandler(this.advancedCheckbox_EditValueChanged);
            // 
            // groupControlMeshExport
            // 
            this.groupControlMeshExport.Controls.Add(this.labelControl9);
            this.groupControlMeshExport.Controls.Add(this.spinEditScaleFactor);
            this.groupControlMeshExport.Controls.Add(this.meshExportRadioGroup);
            this.groupControlMeshExport.Controls.Add(this.unitsComboBox);
            this.groupControlMeshExport.Controls.Add(this.flipVerticalCheckbox);
            this.groupControlMeshExport.Controls.Add(this.recenterCheckbox);
            this.groupControlMeshExport.Controls.Add(this.labelControl3);
            resources.ApplyResources(this.groupControlMeshExport, "groupControlMeshExport");
            this.groupControlMeshExport.Name = "groupControlMeshExport";
            // 
            // labelControl9
            // 
            this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // spinEditScaleFactor
            // 
            resources.ApplyResources(this.spinEditScaleFactor, "spinEditScaleFactor");
            this.spinEditScaleFactor.Name = "spinEditScaleFactor";
            this.spinEditScaleFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditScaleFactor.Properties.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.Value;
            this.spinEditScaleFactor.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spinEditScaleFactor.Properties.Mask.EditMask = resources.GetString("spinEditScaleFactor.Properties.Mask.EditMask");
            this.spinEditScaleFactor.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditScaleFactor.Properties.Mask.MaskType")));
            this.spinEditScaleFactor.Properties.MaxLength = 20;
            this.spinEditScaleFactor.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // meshExportRadioGroup
            // 
            resources.ApplyResources(this.meshExportRadioGroup, "meshExportRadioGroup");
            this.meshExportRadioGroup.Name = "meshExportRadioGroup";
            this.meshExportRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("meshExportRadioGroup.Properties.Items"), resources.GetString("meshExportRadioGroup.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("meshExportRadioGroup.Properties.Items2"), resources.GetString("meshExportRadioGroup.Properties.Items3"))});
            this.meshExportRadioGroup.SelectedIndexChanged += new System.EventHandler(this.meshExportRadioGroup_SelectedIndexChanged);
            // 
            // unitsComboBox
            // 
            resources.ApplyResources(this.unitsComboBox, "unitsComboBox");
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("unitsComboBox.Properties.Buttons"))))});
            this.unitsComboBox.Properties.DropDownRows = 10;
            this.unitsComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);
            // 
            // flipVerticalCheckbox
            // 
            this.flipVerticalCheckbox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Export_FlipVertical", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.flipVerticalCheckbox.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Export_FlipVertical;
            resources.ApplyResources(this.flipVerticalCheckbox, "flipVerticalCheckbox");
            this.flipVerticalCheckbox.Name = "flipVerticalCheckbox";
            this.flipVerticalCheckbox.Properties.Appearance.Options.UseTextOptions = true;
            this.flipVerticalCheckbox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.flipVerticalCheckbox.Properties.Caption = resources.GetString("flipVerticalCheckbox.Properties.Caption");
            this.flipVerticalCheckbox.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("flipVerticalCheckbox.Properties.GlyphAlignment")));
            // 
            // recenterCheckbox
            // 
            this.recenterCheckbox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Export_MoveToOrigin", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.recenterCheckbox.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Export_MoveToOrigin;
            resources.ApplyResources(this.recenterCheckbox, "recenterCheckbox");
            this.recenterCheckbox.Name = "recenterCheckbox";
            this.recenterCheckbox.Properties.Appearance.Options.UseTextOptions = true;
            this.recenterCheckbox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.recenterCheckbox.Properties.Caption = resources.GetString("recenterCheckbox.Properties.Caption");
            this.recenterCheckbox.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("recenterCheckbox.Properties.GlyphAlignment")));
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.comboBoxRotaryDriver);
            this.groupControl1.Controls.Add(this.labelControl8);
            this.groupControl1.Controls.Add(this.comboBoxFineAlignType);
            this.groupControl1.Controls.Add(this.labelControl7);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // comboBoxRotaryDriver
            // 
            resources.ApplyResources(this.comboBoxRotaryDriver, "comboBoxRotaryDriver");
            this.comboBoxRotaryDriver.Name = "comboBoxRotaryDriver";
            this.comboBoxRotaryDriver.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxRotaryDriver.Properties.Buttons"))))});
            this.comboBoxRotaryDriver.Properties.DropDownRows = 10;
            this.comboBoxRotaryDriver.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxRotaryDriver.Properties.Items"),
            resources.GetString("comboBoxRotaryDriver.Properties.Items1"),
            resources.GetString("comboBoxRotaryDriver.Properties.Items2"),
            resources.GetString("comboBoxRotaryDriver.Properties.Items3"),
            resources.GetString("comboBoxRotaryDriver.Properties.Items4")});
            this.comboBoxRotaryDriver.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxRotaryDriver.SelectedIndexChanged += new System.EventHandler(this.comboBoxRotaryDriver_SelectedIndexChanged);
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // comboBoxFineAlignType
            // 
            resources.ApplyResources(this.comboBoxFineAlignType, "comboBoxFineAlignType");
            this.comboBoxFineAlignType.Name = "comboBoxFineAlignType";
            this.comboBoxFineAlignType.Properties.AllowFocused = false;
            this.comboBoxFineAlignType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboBoxFineAlignType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxFineAlignType.Properties.Buttons"))))});
            this.comboBoxFineAlignType.Properties.DropDownRows = 3;
            this.comboBoxFineAlignType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxFineAlignType.Properties.Items"),
            resources.GetString("comboBoxFineAlignType.Properties.Items1"),
            resources.GetString("comboBoxFineAlignType.Properties.Items2")});
            this.comboBoxFineAlignType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // RestoreDefaultsButton
            // 
            this.RestoreDefaultsButton.Appearance.Options.UseTextOptions = true;
            this.RestoreDefaultsButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.RestoreDefaultsButton, "RestoreDefaultsButton");
            this.RestoreDefaultsButton.Name = "RestoreDefaultsButton";
            this.RestoreDefaultsButton.Click += new System.EventHandler(this.RestoreDefaultsButton_Click);
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 500;
            this.toolTipController1.InitialDelay = 1000;
            this.toolTipController1.ReshowDelay = 1000;
            // 
            // SettingsTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.TestingTab);
            this.Name = "SettingsTab";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SettingsTab_Load);
            this.Enter += new System.EventHandler(this.SettingsTab_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.ProjectPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPaths)).EndInit();
            this.groupControlPaths.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScriptPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScannerPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMeshing)).EndInit();
            this.groupControlMeshing.ResumeLayout(false);
            this.groupControlMeshing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSmoothFilterType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLiveScanAudio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoRecenter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDeleteImages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkMeshAutoLoad.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestingTab)).EndInit();
            this.TestingTab.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupApplication)).EndInit();
            this.groupApplication.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboLanguage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMeshExport)).EndInit();
            this.groupControlMeshExport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditScaleFactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meshExportRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unitsComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flipVerticalCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recenterCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRotaryDriver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFineAlignType.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ButtonEdit ProjectPath;
        private DevExpress.XtraEditors.GroupControl groupControlPaths;
        private DevExpress.XtraEditors.ButtonEdit ScannerPath;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.GroupControl groupControlMeshing;
        private DevExpress.XtraEditors.CheckEdit checkMeshAutoLoad;
        private DevExpress.XtraTab.XtraTabControl TestingTab;
        private DevExpress.XtraTab.XtraTabPage tabGeneral;
        private DevExpress.XtraEditors.LabelControl labelControlMeshSmoothing;
        private DevExpress.XtraEditors.CheckEdit advancedCheckbox;
        private DevExpress.XtraEditors.SimpleButton RestoreDefaultsButton;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.LabelControl labelControlThreshold;
        private DevExpress.XtraEditors.TrackBarControl trackBarControlContrastTolerance;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.CheckEdit checkDeleteImages;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxFineAlignType;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.GroupControl groupControlMeshExport;
        private DevExpress.XtraEditors.CheckEdit flipVerticalCheckbox;
        private DevExpress.XtraEditors.CheckEdit recenterCheckbox;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit unitsComboBox;
        private DevExpress.XtraEditors.GroupControl groupApplication;
        private DevExpress.XtraEditors.LabelControl labelLanguage;
        private DevExpress.XtraEditors.ComboBoxEdit comboLanguage;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ButtonEdit LogPath;
        private DevExpress.XtraEditors.LabelControl labelScriptPath;
        private DevExpress.XtraEditors.ButtonEdit ScriptPath;
        private DevExpress.XtraEditors.CheckEdit checkAutoRecenter;
        private DevExpress.XtraEditors.CheckEdit checkLiveScanAudio;
        private DevExpress.XtraEditors.RadioGroup meshExportRadioGroup;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxRotaryDriver;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton simpleButtonPowerIdle;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit spinEditScaleFactor;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSmoothFilterType;
    }
}
