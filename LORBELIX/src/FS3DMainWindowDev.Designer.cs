namespace LORBELIX
{
    partial class FS3DMainW
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FS3DMainW ) );
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController( this.components );
            this.barButtonOpenProject = new DevExpress.XtraBars.BarButtonItem();
            this.buttonNewProject = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAutoconnect = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportSelectedScans = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuExportType = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barCheckExport3D3 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportASC = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportOBJ = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportPLY = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportSTL = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportFBX = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportSSRaw = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportDepth = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckExportDepthText = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonGeomagicWrap = new DevExpress.XtraBars.BarButtonItem();
            this.statusProjectName = new DevExpress.XtraBars.BarStaticItem();
            this.statusNumberOfScans = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonSaveAll = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonImportScans = new DevExpress.XtraBars.BarButtonItem();
            this.barEditProjectorPattern = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.Lock = new DevExpress.XtraBars.BarButtonItem();
            this.License = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonDeleteProject = new DevExpress.XtraBars.BarButtonItem();
            this.StatusMessage = new DevExpress.XtraBars.BarListItem();
            this.StatusIndicatorButton = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportProject = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonImportProject = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonDebug = new DevExpress.XtraBars.BarButtonItem();
            this.UndoAlign = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuUndoAlignType = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barButtonItemUndoAlign = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemResetPosition = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScriptEditor = new DevExpress.XtraBars.BarButtonItem();
            this.buttonUnCombine = new DevExpress.XtraBars.BarButtonItem();
            this.buttonFinalize = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonCombine = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuCombine = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barCheckEnableAdvancedCombine = new DevExpress.XtraBars.BarButtonItem();
            this.buttonClearTuneData = new DevExpress.XtraBars.BarButtonItem();
            this.buttonClearAllTuneData = new DevExpress.XtraBars.BarButtonItem();
            this.buttonCalibTuning = new DevExpress.XtraBars.BarButtonItem();
            this.buttonChangeGlobalScale = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonCopyLastAlign = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonCalibrationPanel = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonProjectPanel = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckAdvancedCombine = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckOverlappedMerge = new DevExpress.XtraBars.BarCheckItem();
            this.statusVersionInfo = new DevExpress.XtraBars.BarStaticItem();
            this.barCheckExportMarkers = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonMarkersDropdown = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuMarkers = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barButtonItemMarkersExport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMarkersImport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMarkersScale = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonTest = new DevExpress.XtraBars.BarButtonItem();
            this.buttonRotaryControl = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAddScanner = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveScanner = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonScannerRename = new DevExpress.XtraBars.BarButtonItem();
            this.barMenuHotKeys = new DevExpress.XtraBars.BarSubItem();
            this.buttonAddScript = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript0 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript1 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript2 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript3 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript4 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript5 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript6 = new DevExpress.XtraBars.BarButtonItem();
            this.buttonScript7 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveButton = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckGlobalAlign = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonImportScanner = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuImportScanner = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barButtonItemImportScannerPTGrey = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemImportScannerSpinnaker = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemImportScannerFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportScanner = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuExportScanner = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barButtonItemExportScannerFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportScannerCamera = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportConvertToCarbon = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeSelect = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuModeSelect = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barButtonItemModeScan = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeMeshEditor = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeHoleFilling = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeTransformTool = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeCoOrdinateTool = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeTextureTool = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeScanningVolume = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeCalculateDeviation = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemModeCalibTuning = new DevExpress.XtraBars.BarButtonItem();
            this.buttonRefreshScanner = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonProject = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAlignMeshGeometry = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAlignSelectedGeometry = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAlignFine = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAlignMarkers = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuMarkerAlign = new DevExpress.XtraBars.PopupMenu( this.components );
            this.barCheckReferenceMarkerOnly = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonChangeToHandheldMode = new DevExpress.XtraBars.BarButtonItem();
            this.rpGettingStarted = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgGettingStarted = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpCalibration = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgScanners = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpPostProcess = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgProjectMode = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectProject = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectScan = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectAlignment = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgCombine = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgMarkers = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgTuning = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpSettings = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemButtonEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.repositoryItemTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
            this.repositoryItemTrackBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemTextEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemRadioGroup1 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.repositoryItemRadioGroup2 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.repositoryItemButtonEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemComboBox4 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.repositoryItemComboBox5 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemMemoExEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.repositoryItemButtonEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemComboBox6 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem2 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonEnableLiveView = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGroup1 = new DevExpress.XtraBars.BarButtonGroup();
            this.defaultLookAndFeelFS3D = new DevExpress.LookAndFeel.DefaultLookAndFeel( this.components );
            this.openZipFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.mainCtrl = new LORBELIX.MainCtrl();
            this.openFileImport = new System.Windows.Forms.OpenFileDialog();
            this.ExportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.defaultToolTipControllerFS3D = new DevExpress.Utils.DefaultToolTipController( this.components );
            this.popupMenuScriptButtons = new DevExpress.XtraBars.PopupMenu( this.components );
            ((System.ComponentModel.ISupportInitialize)( this.ribbon ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.barAndDockingController1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuExportType ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox3 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuUndoAlignType ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuCombine ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuMarkers ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuImportScanner ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuExportScanner ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuModeSelect ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuMarkerAlign ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit3 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemMemoExEdit1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTrackBar1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTrackBar2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit3 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit4 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemCheckEdit1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemCheckEdit2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit5 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemRadioGroup1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemRadioGroup2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit4 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox4 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemPopupContainerEdit1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox5 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemMemoExEdit2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemMemoEdit1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit5 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox6 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuScriptButtons ) ).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("ribbon.Categories")))});
            this.ribbon.Controller = this.barAndDockingController1;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.ExpandCollapseItem.Name = "";
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.barButtonOpenProject,
            this.buttonNewProject,
            this.barButtonAutoconnect,
            this.barButtonExportSelectedScans,
            this.statusProjectName,
            this.statusNumberOfScans,
            this.barCheckExport3D3,
            this.barCheckExportASC,
            this.barCheckExportOBJ,
            this.barCheckExportPLY,
            this.barCheckExportSTL,
            this.barButtonSaveAll,
            this.barButtonImportScans,
            this.barEditProjectorPattern,
            this.Lock,
            this.License,
            this.barButtonDeleteProject,
            this.StatusMessage,
            this.StatusIndicatorButton,
            this.barButtonExportProject,
            this.barButtonImportProject,
            this.barButtonDebug,
            this.barCheckExportSSRaw,
            this.UndoAlign,
            this.barCheckExportDepth,
            this.barCheckExportDepthText,
            this.buttonScriptEditor,
            this.buttonUnCombine,
            this.buttonFinalize,
            this.barButtonCombine,
            this.buttonClearTuneData,
            this.buttonClearAllTuneData,
            this.buttonCalibTuning,
            this.buttonChangeGlobalScale,
            this.barButtonCopyLastAlign,
            this.barButtonCalibrationPanel,
            this.barButtonProjectPanel,
            this.barCheckAdvancedCombine,
            this.barCheckOverlappedMerge,
            this.statusVersionInfo,
            this.barCheckExportFBX,
            this.barCheckExportMarkers,
            this.barButtonMarkersDropdown,
            this.barButtonTest,
            this.buttonRotaryControl,
            this.barButtonAddScanner,
            this.barButtonRemoveScanner,
            this.barButtonScannerRename,
            this.barMenuHotKeys,
            this.buttonAddScript,
            this.buttonScript0,
            this.buttonScript1,
            this.buttonScript2,
            this.buttonScript3,
            this.buttonScript4,
            this.buttonScript5,
            this.buttonScript6,
            this.buttonScript7,
            this.barButtonRemoveButton,
            this.barCheckGlobalAlign,
            this.barButtonItemMarkersExport,
            this.barButtonItemMarkersImport,
            this.barButtonItemMarkersScale,
            this.barButtonItemUndoAlign,
            this.barButtonItemResetPosition,
            this.barButtonImportScanner,
            this.barButtonItemImportScannerSpinnaker,
            this.barButtonItemImportScannerPTGrey,
            this.barButtonItemImportScannerFile,
            this.barButtonExportScanner,
            this.barButtonItemExportScannerCamera,
            this.barButtonItemExportScannerFile,
            this.barButtonItemModeSelect,
            this.barButtonItemModeTextureTool,
            this.barButtonItemModeCalculateDeviation,
            this.barButtonItemModeScanningVolume,
            this.barButtonItemModeCalibTuning,
            this.barButtonItemModeScan,
            this.barButtonItemModeHoleFilling,
            this.barButtonItemModeMeshEditor,
            this.barButtonItemModeTransformTool,
            this.barButtonItemModeCoOrdinateTool,
            this.buttonRefreshScanner,
            this.barButtonProject,
            this.barButtonAlignMeshGeometry,
            this.barButtonAlignSelectedGeometry,
            this.barButtonAlignFine,
            this.barButtonAlignMarkers,
            this.barCheckReferenceMarkerOnly,
            this.barButtonGeomagicWrap,
            this.barCheckEnableAdvancedCombine,
            this.barButtonItemExportConvertToCarbon,
            this.barButtonChangeToHandheldMode});
            this.ribbon.MaxItemId = 413;
            this.ribbon.Name = "ribbon";
            this.ribbon.PageHeaderItemLinks.Add( this.statusVersionInfo );
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpGettingStarted,
            this.rpCalibration,
            this.rpPostProcess,
            this.rpSettings});
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1,
            this.repositoryItemButtonEdit2,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemButtonEdit3,
            this.repositoryItemMemoExEdit1,
            this.repositoryItemTrackBar1,
            this.repositoryItemTrackBar2,
            this.repositoryItemTextEdit3,
            this.repositoryItemTextEdit4,
            this.repositoryItemCheckEdit1,
            this.repositoryItemComboBox1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemTextEdit5,
            this.repositoryItemRadioGroup1,
            this.repositoryItemRadioGroup2,
            this.repositoryItemButtonEdit4,
            this.repositoryItemComboBox3,
            this.repositoryItemComboBox4,
            this.repositoryItemPopupContainerEdit1,
            this.repositoryItemComboBox5,
            this.repositoryItemMemoExEdit2,
            this.repositoryItemMemoEdit1,
            this.repositoryItemButtonEdit5,
            this.repositoryItemComboBox6});
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            this.ribbon.SelectedPageChanged += new System.EventHandler( this.ribbon_SelectedPageChanged );
            this.ribbon.Paint += new System.Windows.Forms.PaintEventHandler( this.ribbon_Paint );
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.LookAndFeel.SkinName = "fs3dskin";
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            // 
            // barButtonOpenProject
            // 
            this.barButtonOpenProject.Appearance.Options.UseTextOptions = true;
            this.barButtonOpenProject.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.barButtonOpenProject, "barButtonOpenProject");
            this.barButtonOpenProject.Glyph = global::LORBELIX.Properties.Resources._32x32_open_project;
            this.barButtonOpenProject.Id = 47;
            this.barButtonOpenProject.Name = "barButtonOpenProject";
            this.barButtonOpenProject.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.List ) ) );
            this.barButtonOpenProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonOpenProject_ItemClick );
            // 
            // buttonNewProject
            // 
            this.buttonNewProject.Appearance.Options.UseTextOptions = true;
            this.buttonNewProject.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.buttonNewProject, "buttonNewProject");
            this.buttonNewProject.Glyph = global::LORBELIX.Properties.Resources._32x32_new_project;
            this.buttonNewProject.Id = 48;
            this.buttonNewProject.Name = "buttonNewProject";
            this.buttonNewProject.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.List ) ) );
            this.buttonNewProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonNewProject_ItemClick );
            // 
            // barButtonAutoconnect
            // 
            this.barButtonAutoconnect.Id = 261;
            this.barButtonAutoconnect.Name = "barButtonAutoconnect";
            // 
            // barButtonExportSelectedScans
            // 
            this.barButtonExportSelectedScans.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonExportSelectedScans, "barButtonExportSelectedScans");
            this.barButtonExportSelectedScans.DropDownControl = this.popupMenuExportType;
            this.barButtonExportSelectedScans.Glyph = global::LORBELIX.Properties.Resources._32x32_export;
            this.barButtonExportSelectedScans.Id = 89;
            this.barButtonExportSelectedScans.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_export;
            this.barButtonExportSelectedScans.Name = "barButtonExportSelectedScans";
            this.barButtonExportSelectedScans.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText ) ) );
            this.barButtonExportSelectedScans.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonExportSelectedScans_ItemClick );
            // 
            // popupMenuExportType
            // 
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExport3D3, true );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportASC );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportOBJ );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportPLY );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportSTL );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportFBX );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportSSRaw );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportDepth );
            this.popupMenuExportType.ItemLinks.Add( this.barCheckExportDepthText );
            this.popupMenuExportType.ItemLinks.Add( this.barButtonGeomagicWrap, true );
            this.popupMenuExportType.Name = "popupMenuExportType";
            this.popupMenuExportType.Ribbon = this.ribbon;
            // 
            // barCheckExport3D3
            // 
            resources.ApplyResources(this.barCheckExport3D3, "barCheckExport3D3");
            this.barCheckExport3D3.CloseSubMenuOnClick = false;
            this.barCheckExport3D3.GroupIndex = 12345;
            this.barCheckExport3D3.Id = 127;
            this.barCheckExport3D3.Name = "barCheckExport3D3";
            this.barCheckExport3D3.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportASC
            // 
            resources.ApplyResources(this.barCheckExportASC, "barCheckExportASC");
            this.barCheckExportASC.CloseSubMenuOnClick = false;
            this.barCheckExportASC.GroupIndex = 12345;
            this.barCheckExportASC.Id = 128;
            this.barCheckExportASC.Name = "barCheckExportASC";
            this.barCheckExportASC.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportOBJ
            // 
            resources.ApplyResources(this.barCheckExportOBJ, "barCheckExportOBJ");
            this.barCheckExportOBJ.CloseSubMenuOnClick = false;
            this.barCheckExportOBJ.GroupIndex = 12345;
            this.barCheckExportOBJ.Id = 129;
            this.barCheckExportOBJ.Name = "barCheckExportOBJ";
            this.barCheckExportOBJ.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportPLY
            // 
            resources.ApplyResources(this.barCheckExportPLY, "barCheckExportPLY");
            this.barCheckExportPLY.CloseSubMenuOnClick = false;
            this.barCheckExportPLY.GroupIndex = 12345;
            this.barCheckExportPLY.Id = 130;
            this.barCheckExportPLY.Name = "barCheckExportPLY";
            this.barCheckExportPLY.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportSTL
            // 
            resources.ApplyResources(this.barCheckExportSTL, "barCheckExportSTL");
            this.barCheckExportSTL.CloseSubMenuOnClick = false;
            this.barCheckExportSTL.GroupIndex = 12345;
            this.barCheckExportSTL.Id = 131;
            this.barCheckExportSTL.Name = "barCheckExportSTL";
            this.barCheckExportSTL.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportFBX
            // 
            resources.ApplyResources(this.barCheckExportFBX, "barCheckExportFBX");
            this.barCheckExportFBX.CloseSubMenuOnClick = false;
            this.barCheckExportFBX.GroupIndex = 12345;
            this.barCheckExportFBX.Id = 295;
            this.barCheckExportFBX.Name = "barCheckExportFBX";
            this.barCheckExportFBX.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportSSRaw
            // 
            resources.ApplyResources(this.barCheckExportSSRaw, "barCheckExportSSRaw");
            this.barCheckExportSSRaw.CloseSubMenuOnClick = false;
            this.barCheckExportSSRaw.GroupIndex = 12345;
            this.barCheckExportSSRaw.Id = 217;
            this.barCheckExportSSRaw.Name = "barCheckExportSSRaw";
            this.barCheckExportSSRaw.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportDepth
            // 
            resources.ApplyResources(this.barCheckExportDepth, "barCheckExportDepth");
            this.barCheckExportDepth.CloseSubMenuOnClick = false;
            this.barCheckExportDepth.GroupIndex = 12345;
            this.barCheckExportDepth.Id = 241;
            this.barCheckExportDepth.Name = "barCheckExportDepth";
            this.barCheckExportDepth.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barCheckExportDepthText
            // 
            resources.ApplyResources(this.barCheckExportDepthText, "barCheckExportDepthText");
            this.barCheckExportDepthText.CloseSubMenuOnClick = false;
            this.barCheckExportDepthText.GroupIndex = 12345;
            this.barCheckExportDepthText.Id = 242;
            this.barCheckExportDepthText.Name = "barCheckExportDepthText";
            this.barCheckExportDepthText.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barButtonGeomagicWrap
            // 
            resources.ApplyResources(this.barButtonGeomagicWrap, "barButtonGeomagicWrap");
            this.barButtonGeomagicWrap.Id = 403;
            this.barButtonGeomagicWrap.Name = "barButtonGeomagicWrap";
            // 
            // statusProjectName
            // 
            resources.ApplyResources(this.statusProjectName, "statusProjectName");
            this.statusProjectName.Id = 116;
            this.statusProjectName.Name = "statusProjectName";
            this.statusProjectName.TextAlignment = System.Drawing.StringAlignment.Near;
            this.statusProjectName.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonOpenProject_ItemClick );
            // 
            // statusNumberOfScans
            // 
            resources.ApplyResources(this.statusNumberOfScans, "statusNumberOfScans");
            this.statusNumberOfScans.Id = 117;
            this.statusNumberOfScans.Name = "statusNumberOfScans";
            this.statusNumberOfScans.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barButtonSaveAll
            // 
            resources.ApplyResources(this.barButtonSaveAll, "barButtonSaveAll");
            this.barButtonSaveAll.Glyph = global::LORBELIX.Properties.Resources._32x32_save;
            this.barButtonSaveAll.Id = 140;
            this.barButtonSaveAll.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_save;
            this.barButtonSaveAll.Name = "barButtonSaveAll";
            this.barButtonSaveAll.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText ) ) );
            this.barButtonSaveAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonSaveAll_ItemClick );
            // 
            // barButtonImportScans
            // 
            resources.ApplyResources(this.barButtonImportScans, "barButtonImportScans");
            this.barButtonImportScans.Glyph = global::LORBELIX.Properties.Resources._32x32_import;
            this.barButtonImportScans.Id = 141;
            this.barButtonImportScans.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_import;
            this.barButtonImportScans.Name = "barButtonImportScans";
            this.barButtonImportScans.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText ) ) );
            this.barButtonImportScans.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonImportScan_ItemClick );
            // 
            // barEditProjectorPattern
            // 
            resources.ApplyResources(this.barEditProjectorPattern, "barEditProjectorPattern");
            this.barEditProjectorPattern.Edit = this.repositoryItemComboBox3;
            this.barEditProjectorPattern.Id = 155;
            this.barEditProjectorPattern.Name = "barEditProjectorPattern";
            // 
            // repositoryItemComboBox3
            // 
            resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemComboBox3.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox3.Items"),
            resources.GetString("repositoryItemComboBox3.Items1"),
            resources.GetString("repositoryItemComboBox3.Items2"),
            resources.GetString("repositoryItemComboBox3.Items3")});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            // 
            // Lock
            // 
            resources.ApplyResources(this.Lock, "Lock");
            this.Lock.Glyph = global::LORBELIX.Properties.Resources._32x32_lock;
            this.Lock.Id = 164;
            this.Lock.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_lock;
            this.Lock.Name = "Lock";
            this.Lock.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.Lock_ItemClick );
            // 
            // License
            // 
            resources.ApplyResources(this.License, "License");
            this.License.Id = 170;
            this.License.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_license_key;
            this.License.Name = "License";
            this.License.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.License_ItemClick );
            // 
            // barButtonDeleteProject
            // 
            resources.ApplyResources(this.barButtonDeleteProject, "barButtonDeleteProject");
            this.barButtonDeleteProject.Glyph = global::LORBELIX.Properties.Resources._32x32_delete_project;
            this.barButtonDeleteProject.Id = 183;
            this.barButtonDeleteProject.Name = "barButtonDeleteProject";
            this.barButtonDeleteProject.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.List ) ) );
            this.barButtonDeleteProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonDeleteProject_ItemClick );
            // 
            // StatusMessage
            // 
            resources.ApplyResources(this.StatusMessage, "StatusMessage");
            this.StatusMessage.Id = 198;
            this.StatusMessage.Name = "StatusMessage";
            // 
            // StatusIndicatorButton
            // 
            this.StatusIndicatorButton.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.StatusIndicatorButton.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("StatusIndicatorButton.Appearance.BackColor")));
            this.StatusIndicatorButton.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("StatusIndicatorButton.Appearance.BorderColor")));
            this.StatusIndicatorButton.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("StatusIndicatorButton.Appearance.ForeColor")));
            this.StatusIndicatorButton.Appearance.Options.UseBackColor = true;
            this.StatusIndicatorButton.Appearance.Options.UseBorderColor = true;
            this.StatusIndicatorButton.Appearance.Options.UseForeColor = true;
            this.StatusIndicatorButton.Glyph = ((System.Drawing.Image)(resources.GetObject("StatusIndicatorButton.Glyph")));
            this.StatusIndicatorButton.Id = 206;
            this.StatusIndicatorButton.Name = "StatusIndicatorButton";
            this.StatusIndicatorButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.StatusIndicatorButton_ItemClick );
            // 
            // barButtonExportProject
            // 
            resources.ApplyResources(this.barButtonExportProject, "barButtonExportProject");
            this.barButtonExportProject.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonExportProject.Glyph")));
            this.barButtonExportProject.Id = 207;
            this.barButtonExportProject.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonExportProject.LargeGlyph")));
            this.barButtonExportProject.Name = "barButtonExportProject";
            this.barButtonExportProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonExportProject_ItemClick );
            // 
            // barButtonImportProject
            // 
            resources.ApplyResources(this.barButtonImportProject, "barButtonImportProject");
            this.barButtonImportProject.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonImportProject.Glyph")));
            this.barButtonImportProject.Id = 208;
            this.barButtonImportProject.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_import_project;
            this.barButtonImportProject.Name = "barButtonImportProject";
            this.barButtonImportProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonImportProject_ItemClick );
            // 
            // barButtonDebug
            // 
            resources.ApplyResources(this.barButtonDebug, "barButtonDebug");
            this.barButtonDebug.Id = 210;
            this.barButtonDebug.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonDebug.LargeGlyph")));
            this.barButtonDebug.Name = "barButtonDebug";
            this.barButtonDebug.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonDebug_ItemClick );
            // 
            // UndoAlign
            // 
            this.UndoAlign.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.UndoAlign, "UndoAlign");
            this.UndoAlign.DropDownControl = this.popupMenuUndoAlignType;
            this.UndoAlign.Glyph = global::LORBELIX.Properties.Resources._16x16_undo;
            this.UndoAlign.Id = 219;
            this.UndoAlign.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_undo_align;
            this.UndoAlign.Name = "UndoAlign";
            this.UndoAlign.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText ) ) );
            this.UndoAlign.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.UndoAlign_ItemClick );
            // 
            // popupMenuUndoAlignType
            // 
            this.popupMenuUndoAlignType.ItemLinks.Add( this.barButtonItemUndoAlign );
            this.popupMenuUndoAlignType.ItemLinks.Add( this.barButtonItemResetPosition );
            this.popupMenuUndoAlignType.Name = "popupMenuUndoAlignType";
            this.popupMenuUndoAlignType.Ribbon = this.ribbon;
            // 
            // barButtonItemUndoAlign
            // 
            resources.ApplyResources(this.barButtonItemUndoAlign, "barButtonItemUndoAlign");
            this.barButtonItemUndoAlign.Id = 345;
            this.barButtonItemUndoAlign.ItemShortcut = new DevExpress.XtraBars.BarShortcut( ( System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control ) );
            this.barButtonItemUndoAlign.Name = "barButtonItemUndoAlign";
            this.barButtonItemUndoAlign.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemUndoAlign_ItemClick );
            // 
            // barButtonItemResetPosition
            // 
            resources.ApplyResources(this.barButtonItemResetPosition, "barButtonItemResetPosition");
            this.barButtonItemResetPosition.Id = 346;
            this.barButtonItemResetPosition.Name = "barButtonItemResetPosition";
            this.barButtonItemResetPosition.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemResetPosition_ItemClick );
            // 
            // buttonScriptEditor
            // 
            this.buttonScriptEditor.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScriptEditor.Glyph = global::LORBELIX.Properties.Resources._16x16_script;
            this.buttonScriptEditor.Id = 263;
            this.buttonScriptEditor.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.FireOnce;
            this.buttonScriptEditor.Name = "buttonScriptEditor";
            this.buttonScriptEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonScriptEditor_ItemClick );
            // 
            // buttonUnCombine
            // 
            resources.ApplyResources(this.buttonUnCombine, "buttonUnCombine");
            this.buttonUnCombine.Id = 267;
            this.buttonUnCombine.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_uncombine;
            this.buttonUnCombine.Name = "buttonUnCombine";
            this.buttonUnCombine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonUnCombine_ItemClick );
            // 
            // buttonFinalize
            // 
            resources.ApplyResources(this.buttonFinalize, "buttonFinalize");
            this.buttonFinalize.Id = 268;
            this.buttonFinalize.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_finalize;
            this.buttonFinalize.Name = "buttonFinalize";
            this.buttonFinalize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonFinalizeAddMerge_ItemClick );
            // 
            // barButtonCombine
            // 
            this.barButtonCombine.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonCombine, "barButtonCombine");
            this.barButtonCombine.DropDownControl = this.popupMenuCombine;
            this.barButtonCombine.Id = 274;
            this.barButtonCombine.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_combine;
            this.barButtonCombine.Name = "barButtonCombine";
            this.barButtonCombine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonCombine_ItemClick );
            // 
            // popupMenuCombine
            // 
            this.popupMenuCombine.ItemLinks.Add( this.barCheckEnableAdvancedCombine );
            this.popupMenuCombine.Name = "popupMenuCombine";
            this.popupMenuCombine.Ribbon = this.ribbon;
            // 
            // barCheckEnableAdvancedCombine
            // 
            resources.ApplyResources(this.barCheckEnableAdvancedCombine, "barCheckEnableAdvancedCombine");
            this.barCheckEnableAdvancedCombine.Id = 404;
            this.barCheckEnableAdvancedCombine.Name = "barCheckEnableAdvancedCombine";
            this.barCheckEnableAdvancedCombine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckItemEnableAdvancedCombine_ItemClick );
            // 
            // buttonClearTuneData
            // 
            resources.ApplyResources(this.buttonClearTuneData, "buttonClearTuneData");
            this.buttonClearTuneData.Id = 276;
            this.buttonClearTuneData.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_clear_tuning;
            this.buttonClearTuneData.Name = "buttonClearTuneData";
            this.buttonClearTuneData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonClearTuneData_ItemClick );
            // 
            // buttonClearAllTuneData
            // 
            resources.ApplyResources(this.buttonClearAllTuneData, "buttonClearAllTuneData");
            this.buttonClearAllTuneData.Id = 277;
            this.buttonClearAllTuneData.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_clear_all_tuning;
            this.buttonClearAllTuneData.Name = "buttonClearAllTuneData";
            this.buttonClearAllTuneData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonClearAllTuneData_ItemClick );
            // 
            // buttonCalibTuning
            // 
            resources.ApplyResources(this.buttonCalibTuning, "buttonCalibTuning");
            this.buttonCalibTuning.Id = 274;
            this.buttonCalibTuning.LargeGlyph = global::LORBELIX.Properties.Resources._64x64_calib_tuning;
            this.buttonCalibTuning.Name = "buttonCalibTuning";
            // 
            // buttonChangeGlobalScale
            // 
            resources.ApplyResources(this.buttonChangeGlobalScale, "buttonChangeGlobalScale");
            this.buttonChangeGlobalScale.Id = 275;
            this.buttonChangeGlobalScale.LargeGlyph = global::LORBELIX.Properties.Resources._64x64_coordinate;
            this.buttonChangeGlobalScale.Name = "buttonChangeGlobalScale";
            this.buttonChangeGlobalScale.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonChangeGlobalScale_ItemClick );
            // 
            // barButtonCopyLastAlign
            // 
            resources.ApplyResources(this.barButtonCopyLastAlign, "barButtonCopyLastAlign");
            this.barButtonCopyLastAlign.Glyph = global::LORBELIX.Properties.Resources._16x16_repeat;
            this.barButtonCopyLastAlign.Id = 280;
            this.barButtonCopyLastAlign.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_copy_last_align;
            this.barButtonCopyLastAlign.Name = "barButtonCopyLastAlign";
            this.barButtonCopyLastAlign.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText ) ) );
            this.barButtonCopyLastAlign.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonCopyLastAlign_ItemClick );
            // 
            // barButtonCalibrationPanel
            // 
            resources.ApplyResources(this.barButtonCalibrationPanel, "barButtonCalibrationPanel");
            this.barButtonCalibrationPanel.Id = 282;
            this.barButtonCalibrationPanel.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_calibration_panel;
            this.barButtonCalibrationPanel.Name = "barButtonCalibrationPanel";
            this.barButtonCalibrationPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonCalibrationPanel_ItemClick );
            // 
            // barButtonProjectPanel
            // 
            resources.ApplyResources(this.barButtonProjectPanel, "barButtonProjectPanel");
            this.barButtonProjectPanel.Id = 283;
            this.barButtonProjectPanel.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_project_panel;
            this.barButtonProjectPanel.Name = "barButtonProjectPanel";
            this.barButtonProjectPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonProjectPanel_ItemClick );
            // 
            // barCheckAdvancedCombine
            // 
            resources.ApplyResources(this.barCheckAdvancedCombine, "barCheckAdvancedCombine");
            this.barCheckAdvancedCombine.Id = 405;
            this.barCheckAdvancedCombine.Name = "barCheckAdvancedCombine";
            // 
            // barCheckOverlappedMerge
            // 
            resources.ApplyResources(this.barCheckOverlappedMerge, "barCheckOverlappedMerge");
            this.barCheckOverlappedMerge.Id = 289;
            this.barCheckOverlappedMerge.Name = "barCheckOverlappedMerge";
            // 
            // statusVersionInfo
            // 
            resources.ApplyResources(this.statusVersionInfo, "statusVersionInfo");
            this.statusVersionInfo.Id = 288;
            this.statusVersionInfo.Name = "statusVersionInfo";
            this.statusVersionInfo.ShowImageInToolbar = false;
            this.statusVersionInfo.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barCheckExportMarkers
            // 
            resources.ApplyResources(this.barCheckExportMarkers, "barCheckExportMarkers");
            this.barCheckExportMarkers.CloseSubMenuOnClick = false;
            this.barCheckExportMarkers.GroupIndex = 12345;
            this.barCheckExportMarkers.Id = 298;
            this.barCheckExportMarkers.Name = "barCheckExportMarkers";
            this.barCheckExportMarkers.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckExport_CheckedChanged );
            // 
            // barButtonMarkersDropdown
            // 
            this.barButtonMarkersDropdown.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonMarkersDropdown, "barButtonMarkersDropdown");
            this.barButtonMarkersDropdown.DropDownControl = this.popupMenuMarkers;
            this.barButtonMarkersDropdown.Id = 299;
            this.barButtonMarkersDropdown.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_export_markers;
            this.barButtonMarkersDropdown.Name = "barButtonMarkersDropdown";
            this.barButtonMarkersDropdown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonMarkersDropdown_ItemClick );
            // 
            // popupMenuMarkers
            // 
            this.popupMenuMarkers.ItemLinks.Add( this.barButtonItemMarkersExport );
            this.popupMenuMarkers.ItemLinks.Add( this.barButtonItemMarkersImport );
            this.popupMenuMarkers.ItemLinks.Add( this.barButtonItemMarkersScale );
            this.popupMenuMarkers.Name = "popupMenuMarkers";
            this.popupMenuMarkers.Ribbon = this.ribbon;
            // 
            // barButtonItemMarkersExport
            // 
            resources.ApplyResources(this.barButtonItemMarkersExport, "barButtonItemMarkersExport");
            this.barButtonItemMarkersExport.Id = 340;
            this.barButtonItemMarkersExport.Name = "barButtonItemMarkersExport";
            this.barButtonItemMarkersExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemMarkersExport_ItemClick );
            // 
            // barButtonItemMarkersImport
            // 
            resources.ApplyResources(this.barButtonItemMarkersImport, "barButtonItemMarkersImport");
            this.barButtonItemMarkersImport.Id = 341;
            this.barButtonItemMarkersImport.Name = "barButtonItemMarkersImport";
            this.barButtonItemMarkersImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemMarkersImport_ItemClick );
            // 
            // barButtonItemMarkersScale
            // 
            resources.ApplyResources(this.barButtonItemMarkersScale, "barButtonItemMarkersScale");
            this.barButtonItemMarkersScale.Id = 342;
            this.barButtonItemMarkersScale.Name = "barButtonItemMarkersScale";
            this.barButtonItemMarkersScale.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemMarkersScale_ItemClick );
            // 
            // barButtonTest
            // 
            resources.ApplyResources(this.barButtonTest, "barButtonTest");
            this.barButtonTest.Id = 302;
            this.barButtonTest.Name = "barButtonTest";
            this.barButtonTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonTest_ItemClick );
            // 
            // buttonRotaryControl
            // 
            this.buttonRotaryControl.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonRotaryControl.Glyph = global::LORBELIX.Properties.Resources._16x16_panels_rotary;
            this.buttonRotaryControl.Id = 304;
            this.buttonRotaryControl.Name = "buttonRotaryControl";
            this.buttonRotaryControl.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonRotaryControl_ItemClick );
            // 
            // barButtonAddScanner
            // 
            resources.ApplyResources(this.barButtonAddScanner, "barButtonAddScanner");
            this.barButtonAddScanner.Id = 306;
            this.barButtonAddScanner.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_new_scanner;
            this.barButtonAddScanner.Name = "barButtonAddScanner";
            this.barButtonAddScanner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonAddScanner_ItemClick );
            // 
            // barButtonRemoveScanner
            // 
            resources.ApplyResources(this.barButtonRemoveScanner, "barButtonRemoveScanner");
            this.barButtonRemoveScanner.Id = 307;
            this.barButtonRemoveScanner.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_close_scanner;
            this.barButtonRemoveScanner.Name = "barButtonRemoveScanner";
            this.barButtonRemoveScanner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonRemoveScanner_ItemClick );
            // 
            // barButtonScannerRename
            // 
            resources.ApplyResources(this.barButtonScannerRename, "barButtonScannerRename");
            this.barButtonScannerRename.Id = 310;
            this.barButtonScannerRename.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_rename;
            this.barButtonScannerRename.Name = "barButtonScannerRename";
            this.barButtonScannerRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonScannerRename_ItemClick );
            // 
            // barMenuHotKeys
            // 
            this.barMenuHotKeys.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barMenuHotKeys.Glyph = global::LORBELIX.Properties.Resources._16x16_hotkey;
            this.barMenuHotKeys.Id = 320;
            this.barMenuHotKeys.Name = "barMenuHotKeys";
            // 
            // buttonAddScript
            // 
            this.buttonAddScript.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonAddScript.Glyph = global::LORBELIX.Properties.Resources._16x16_add_script;
            this.buttonAddScript.Id = 321;
            this.buttonAddScript.Name = "buttonAddScript";
            this.buttonAddScript.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.buttonAddScript_ItemClick );
            // 
            // buttonScript0
            // 
            this.buttonScript0.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript0.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript0.Id = 323;
            this.buttonScript0.Name = "buttonScript0";
            this.buttonScript0.Tag = "0";
            this.buttonScript0.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript0.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript1
            // 
            this.buttonScript1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript1.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript1.Id = 324;
            this.buttonScript1.Name = "buttonScript1";
            this.buttonScript1.Tag = "1";
            this.buttonScript1.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript2
            // 
            this.buttonScript2.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript2.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript2.Id = 325;
            this.buttonScript2.Name = "buttonScript2";
            this.buttonScript2.Tag = "2";
            this.buttonScript2.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript3
            // 
            this.buttonScript3.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript3.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript3.Id = 326;
            this.buttonScript3.Name = "buttonScript3";
            this.buttonScript3.Tag = "3";
            this.buttonScript3.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript4
            // 
            this.buttonScript4.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript4.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript4.Id = 327;
            this.buttonScript4.Name = "buttonScript4";
            this.buttonScript4.Tag = "4";
            this.buttonScript4.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript5
            // 
            this.buttonScript5.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript5.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript5.Id = 328;
            this.buttonScript5.Name = "buttonScript5";
            this.buttonScript5.Tag = "5";
            this.buttonScript5.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript6
            // 
            this.buttonScript6.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript6.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript6.Id = 329;
            this.buttonScript6.Name = "buttonScript6";
            this.buttonScript6.Tag = "6";
            this.buttonScript6.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // buttonScript7
            // 
            this.buttonScript7.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonScript7.Glyph = global::LORBELIX.Properties.Resources._16x16_script_button;
            this.buttonScript7.Id = 331;
            this.buttonScript7.Name = "buttonScript7";
            this.buttonScript7.Tag = "7";
            this.buttonScript7.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.buttonScript7.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.scriptButtonClick );
            // 
            // barButtonRemoveButton
            // 
            resources.ApplyResources(this.barButtonRemoveButton, "barButtonRemoveButton");
            this.barButtonRemoveButton.Id = 332;
            this.barButtonRemoveButton.Name = "barButtonRemoveButton";
            this.barButtonRemoveButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonRemoveButton_ItemClick );
            // 
            // barCheckGlobalAlign
            // 
            resources.ApplyResources(this.barCheckGlobalAlign, "barCheckGlobalAlign");
            this.barCheckGlobalAlign.GroupIndex = 1;
            this.barCheckGlobalAlign.Id = 333;
            this.barCheckGlobalAlign.Name = "barCheckGlobalAlign";
            this.barCheckGlobalAlign.Tag = ( (decimal)( new decimal(new int[] {
            6,
            0,
            0,
            0}) ) );
            // 
            // barButtonImportScanner
            // 
            this.barButtonImportScanner.ActAsDropDown = true;
            this.barButtonImportScanner.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonImportScanner, "barButtonImportScanner");
            this.barButtonImportScanner.DropDownControl = this.popupMenuImportScanner;
            this.barButtonImportScanner.Id = 349;
            this.barButtonImportScanner.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_import_scanner;
            this.barButtonImportScanner.Name = "barButtonImportScanner";
            // 
            // popupMenuImportScanner
            // 
            this.popupMenuImportScanner.ItemLinks.Add( this.barButtonItemImportScannerPTGrey );
            this.popupMenuImportScanner.ItemLinks.Add( this.barButtonItemImportScannerSpinnaker );
            this.popupMenuImportScanner.ItemLinks.Add( this.barButtonItemImportScannerFile );
            this.popupMenuImportScanner.Name = "popupMenuImportScanner";
            this.popupMenuImportScanner.Ribbon = this.ribbon;
            // 
            // barButtonItemImportScannerPTGrey
            // 
            resources.ApplyResources(this.barButtonItemImportScannerPTGrey, "barButtonItemImportScannerPTGrey");
            this.barButtonItemImportScannerPTGrey.Id = 377;
            this.barButtonItemImportScannerPTGrey.Name = "barButtonItemImportScannerPTGrey";
            this.barButtonItemImportScannerPTGrey.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemImportScannerPTGrey_ItemClick );
            // 
            // barButtonItemImportScannerSpinnaker
            // 
            resources.ApplyResources(this.barButtonItemImportScannerSpinnaker, "barButtonItemImportScannerSpinnaker");
            this.barButtonItemImportScannerSpinnaker.Id = 376;
            this.barButtonItemImportScannerSpinnaker.Name = "barButtonItemImportScannerSpinnaker";
            this.barButtonItemImportScannerSpinnaker.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemImportScannerSpinnaker_ItemClick );
            // 
            // barButtonItemImportScannerFile
            // 
            resources.ApplyResources(this.barButtonItemImportScannerFile, "barButtonItemImportScannerFile");
            this.barButtonItemImportScannerFile.Id = 378;
            this.barButtonItemImportScannerFile.Name = "barButtonItemImportScannerFile";
            this.barButtonItemImportScannerFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemImportScannerFile_ItemClick );
            // 
            // barButtonExportScanner
            // 
            this.barButtonExportScanner.ActAsDropDown = true;
            this.barButtonExportScanner.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonExportScanner, "barButtonExportScanner");
            this.barButtonExportScanner.DropDownControl = this.popupMenuExportScanner;
            this.barButtonExportScanner.Id = 350;
            this.barButtonExportScanner.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_export_scanner;
            this.barButtonExportScanner.Name = "barButtonExportScanner";
            // 
            // popupMenuExportScanner
            // 
            this.popupMenuExportScanner.ItemLinks.Add( this.barButtonItemExportScannerFile );
            this.popupMenuExportScanner.ItemLinks.Add( this.barButtonItemExportScannerCamera );
            this.popupMenuExportScanner.ItemLinks.Add( this.barButtonItemExportConvertToCarbon );
            this.popupMenuExportScanner.Name = "popupMenuExportScanner";
            this.popupMenuExportScanner.Ribbon = this.ribbon;
            // 
            // barButtonItemExportScannerFile
            // 
            resources.ApplyResources(this.barButtonItemExportScannerFile, "barButtonItemExportScannerFile");
            this.barButtonItemExportScannerFile.Id = 382;
            this.barButtonItemExportScannerFile.Name = "barButtonItemExportScannerFile";
            this.barButtonItemExportScannerFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemExportScannerFile_ItemClick );
            // 
            // barButtonItemExportScannerCamera
            // 
            resources.ApplyResources(this.barButtonItemExportScannerCamera, "barButtonItemExportScannerCamera");
            this.barButtonItemExportScannerCamera.Id = 379;
            this.barButtonItemExportScannerCamera.Name = "barButtonItemExportScannerCamera";
            this.barButtonItemExportScannerCamera.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemExportScannerCamera_ItemClick );
            // 
            // barButtonItemExportConvertToCarbon
            // 
            resources.ApplyResources(this.barButtonItemExportConvertToCarbon, "barButtonItemExportConvertToCarbon");
            this.barButtonItemExportConvertToCarbon.Id = 411;
            this.barButtonItemExportConvertToCarbon.Name = "barButtonItemExportConvertToCarbon";
            this.barButtonItemExportConvertToCarbon.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonItemExportConvertToCarbon_ItemClick );
            // 
            // barButtonItemModeSelect
            // 
            this.barButtonItemModeSelect.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemModeSelect, "barButtonItemModeSelect");
            this.barButtonItemModeSelect.DropDownControl = this.popupMenuModeSelect;
            this.barButtonItemModeSelect.Id = 351;
            this.barButtonItemModeSelect.Name = "barButtonItemModeSelect";
            // 
            // popupMenuModeSelect
            // 
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeScan );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeMeshEditor );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeHoleFilling );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeTransformTool );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeCoOrdinateTool );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeTextureTool );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeScanningVolume );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeCalculateDeviation );
            this.popupMenuModeSelect.ItemLinks.Add( this.barButtonItemModeCalibTuning );
            this.popupMenuModeSelect.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.LargeImagesText;
            this.popupMenuModeSelect.Name = "popupMenuModeSelect";
            this.popupMenuModeSelect.Ribbon = this.ribbon;
            // 
            // barButtonItemModeScan
            // 
            this.barButtonItemModeScan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeScan, "barButtonItemModeScan");
            this.barButtonItemModeScan.Down = true;
            this.barButtonItemModeScan.GroupIndex = 1234;
            this.barButtonItemModeScan.Id = 356;
            this.barButtonItemModeScan.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_mode_scan;
            this.barButtonItemModeScan.Name = "barButtonItemModeScan";
            this.barButtonItemModeScan.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeMeshEditor
            // 
            this.barButtonItemModeMeshEditor.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeMeshEditor, "barButtonItemModeMeshEditor");
            this.barButtonItemModeMeshEditor.GroupIndex = 1234;
            this.barButtonItemModeMeshEditor.Id = 358;
            this.barButtonItemModeMeshEditor.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_mode_mesh_editor;
            this.barButtonItemModeMeshEditor.Name = "barButtonItemModeMeshEditor";
            this.barButtonItemModeMeshEditor.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeHoleFilling
            // 
            this.barButtonItemModeHoleFilling.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeHoleFilling, "barButtonItemModeHoleFilling");
            this.barButtonItemModeHoleFilling.GroupIndex = 1234;
            this.barButtonItemModeHoleFilling.Id = 357;
            this.barButtonItemModeHoleFilling.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_hole_filling;
            this.barButtonItemModeHoleFilling.Name = "barButtonItemModeHoleFilling";
            this.barButtonItemModeHoleFilling.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeTransformTool
            // 
            this.barButtonItemModeTransformTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeTransformTool, "barButtonItemModeTransformTool");
            this.barButtonItemModeTransformTool.GroupIndex = 1234;
            this.barButtonItemModeTransformTool.Id = 359;
            this.barButtonItemModeTransformTool.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_coordinate;
            this.barButtonItemModeTransformTool.Name = "barButtonItemModeTransformTool";
            this.barButtonItemModeTransformTool.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeCoOrdinateTool
            // 
            this.barButtonItemModeCoOrdinateTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeCoOrdinateTool, "barButtonItemModeCoOrdinateTool");
            this.barButtonItemModeCoOrdinateTool.GroupIndex = 1234;
            this.barButtonItemModeCoOrdinateTool.Id = 360;
            this.barButtonItemModeCoOrdinateTool.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_mode_render_entity;
            this.barButtonItemModeCoOrdinateTool.Name = "barButtonItemModeCoOrdinateTool";
            this.barButtonItemModeCoOrdinateTool.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeTextureTool
            // 
            this.barButtonItemModeTextureTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeTextureTool, "barButtonItemModeTextureTool");
            this.barButtonItemModeTextureTool.GroupIndex = 1234;
            this.barButtonItemModeTextureTool.Id = 352;
            this.barButtonItemModeTextureTool.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_mode_texture_tool;
            this.barButtonItemModeTextureTool.Name = "barButtonItemModeTextureTool";
            this.barButtonItemModeTextureTool.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeScanningVolume
            // 
            this.barButtonItemModeScanningVolume.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeScanningVolume, "barButtonItemModeScanningVolume");
            this.barButtonItemModeScanningVolume.GroupIndex = 1234;
            this.barButtonItemModeScanningVolume.Id = 354;
            this.barButtonItemModeScanningVolume.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_scan_space;
            this.barButtonItemModeScanningVolume.Name = "barButtonItemModeScanningVolume";
            this.barButtonItemModeScanningVolume.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeCalculateDeviation
            // 
            this.barButtonItemModeCalculateDeviation.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeCalculateDeviation, "barButtonItemModeCalculateDeviation");
            this.barButtonItemModeCalculateDeviation.GroupIndex = 1234;
            this.barButtonItemModeCalculateDeviation.Id = 353;
            this.barButtonItemModeCalculateDeviation.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_deviation;
            this.barButtonItemModeCalculateDeviation.Name = "barButtonItemModeCalculateDeviation";
            this.barButtonItemModeCalculateDeviation.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // barButtonItemModeCalibTuning
            // 
            this.barButtonItemModeCalibTuning.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemModeCalibTuning, "barButtonItemModeCalibTuning");
            this.barButtonItemModeCalibTuning.GroupIndex = 1234;
            this.barButtonItemModeCalibTuning.Id = 355;
            this.barButtonItemModeCalibTuning.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_mode_fit_spheres;
            this.barButtonItemModeCalibTuning.Name = "barButtonItemModeCalibTuning";
            this.barButtonItemModeCalibTuning.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.postProcess_ItemClick );
            // 
            // buttonRefreshScanner
            // 
            this.buttonRefreshScanner.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.buttonRefreshScanner.Glyph = global::LORBELIX.Properties.Resources._16x16_3D_control_widget;
            this.buttonRefreshScanner.Id = 361;
            this.buttonRefreshScanner.Name = "buttonRefreshScanner";
            this.buttonRefreshScanner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.RefreshScannerButton_ItemClick );
            // 
            // barButtonProject
            // 
            this.barButtonProject.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonProject, "barButtonProject");
            this.barButtonProject.Id = 383;
            this.barButtonProject.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_project;
            this.barButtonProject.Name = "barButtonProject";
            // 
            // barButtonAlignMeshGeometry
            // 
            resources.ApplyResources(this.barButtonAlignMeshGeometry, "barButtonAlignMeshGeometry");
            this.barButtonAlignMeshGeometry.CausesValidation = true;
            this.barButtonAlignMeshGeometry.Glyph = global::LORBELIX.Properties.Resources._32x32_mesh_alignment;
            this.barButtonAlignMeshGeometry.Id = 388;
            this.barButtonAlignMeshGeometry.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_mesh_alignment;
            this.barButtonAlignMeshGeometry.Name = "barButtonAlignMeshGeometry";
            this.barButtonAlignMeshGeometry.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.List ) ) );
            this.barButtonAlignMeshGeometry.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonAlignMeshGeometry_ItemClick );
            // 
            // barButtonAlignSelectedGeometry
            // 
            resources.ApplyResources(this.barButtonAlignSelectedGeometry, "barButtonAlignSelectedGeometry");
            this.barButtonAlignSelectedGeometry.Glyph = global::LORBELIX.Properties.Resources._32x32_selected_alignment;
            this.barButtonAlignSelectedGeometry.Id = 389;
            this.barButtonAlignSelectedGeometry.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_selected_alignment;
            this.barButtonAlignSelectedGeometry.Name = "barButtonAlignSelectedGeometry";
            this.barButtonAlignSelectedGeometry.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.List ) ) );
            this.barButtonAlignSelectedGeometry.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonAlignSelectedGeometry_ItemClick );
            // 
            // barButtonAlignFine
            // 
            resources.ApplyResources(this.barButtonAlignFine, "barButtonAlignFine");
            this.barButtonAlignFine.Glyph = global::LORBELIX.Properties.Resources._32x32_fine_alignment;
            this.barButtonAlignFine.Id = 390;
            this.barButtonAlignFine.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_fine_alignment;
            this.barButtonAlignFine.Name = "barButtonAlignFine";
            this.barButtonAlignFine.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.List ) ) );
            this.barButtonAlignFine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonAlignFine_ItemClick );
            // 
            // barButtonAlignMarkers
            // 
            this.barButtonAlignMarkers.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonAlignMarkers, "barButtonAlignMarkers");
            this.barButtonAlignMarkers.DropDownControl = this.popupMenuMarkerAlign;
            this.barButtonAlignMarkers.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_markers;
            this.barButtonAlignMarkers.Id = 391;
            this.barButtonAlignMarkers.LargeGlyph = global::LORBELIX.Properties.Resources._32x32_markers_alignment;
            this.barButtonAlignMarkers.Name = "barButtonAlignMarkers";
            this.barButtonAlignMarkers.RibbonStyle = ( (DevExpress.XtraBars.Ribbon.RibbonItemStyles)( ( DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText ) ) );
            this.barButtonAlignMarkers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this.barButtonAlignMarkers_ItemClick );
            // 
            // popupMenuMarkerAlign
            // 
            this.popupMenuMarkerAlign.ItemLinks.Add( this.barCheckReferenceMarkerOnly );
            this.popupMenuMarkerAlign.Name = "popupMenuMarkerAlign";
            this.popupMenuMarkerAlign.Ribbon = this.ribbon;
            // 
            // barCheckReferenceMarkerOnly
            // 
            resources.ApplyResources(this.barCheckReferenceMarkerOnly, "barCheckReferenceMarkerOnly");
            this.barCheckReferenceMarkerOnly.Id = 413;
            this.barCheckReferenceMarkerOnly.Name = "barCheckReferenceMarkerOnly";
            this.barCheckReferenceMarkerOnly.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler( this.barCheckReferenceMarkerOnly_CheckedChanged );
            // 
            // barButtonChangeToHandheldMode
            // 
            resources.ApplyResources(this.barButtonChangeToHandheldMode, "barButtonChangeToHandheldMode");
            this.barButtonChangeToHandheldMode.Id = 412;
            this.barButtonChangeToHandheldMode.Name = "barButtonChangeToHandheldMode";
            // 
            // rpGettingStarted
            // 
            this.rpGettingStarted.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgGettingStarted});
            this.rpGettingStarted.Name = "rpGettingStarted";
            resources.ApplyResources(this.rpGettingStarted, "rpGettingStarted");
            // 
            // rpgGettingStarted
            // 
            this.rpgGettingStarted.ItemLinks.Add( this.barButtonCalibrationPanel );
            this.rpgGettingStarted.ItemLinks.Add( this.barButtonProjectPanel );
            this.rpgGettingStarted.ItemLinks.Add( this.License, true );
            this.rpgGettingStarted.Name = "rpgGettingStarted";
            this.rpgGettingStarted.ShowCaptionButton = false;
            // 
            // rpCalibration
            // 
            this.rpCalibration.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgScanners});
            this.rpCalibration.Name = "rpCalibration";
            resources.ApplyResources(this.rpCalibration, "rpCalibration");
            // 
            // rpgScanners
            // 
            this.rpgScanners.ItemLinks.Add( this.barButtonAddScanner );
            this.rpgScanners.ItemLinks.Add( this.barButtonImportScanner );
            this.rpgScanners.ItemLinks.Add( this.barButtonExportScanner );
            this.rpgScanners.ItemLinks.Add( this.barButtonRemoveScanner );
            this.rpgScanners.ItemLinks.Add( this.barButtonScannerRename );
            this.rpgScanners.Name = "rpgScanners";
            this.rpgScanners.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgScanners, "rpgScanners");
            // 
            // rpPostProcess
            // 
            this.rpPostProcess.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgProjectMode,
            this.rpgProjectProject,
            this.rpgProjectScan,
            this.rpgProjectAlignment,
            this.rpgCombine,
            this.rpgMarkers,
            this.rpgTuning});
            this.rpPostProcess.Name = "rpPostProcess";
            resources.ApplyResources(this.rpPostProcess, "rpPostProcess");
            // 
            // rpgProjectMode
            // 
            this.rpgProjectMode.AllowMinimize = false;
            this.rpgProjectMode.ItemLinks.Add( this.barButtonItemModeSelect );
            this.rpgProjectMode.Name = "rpgProjectMode";
            this.rpgProjectMode.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgProjectMode, "rpgProjectMode");
            // 
            // rpgProjectProject
            // 
            this.rpgProjectProject.ItemLinks.Add( this.buttonNewProject );
            this.rpgProjectProject.ItemLinks.Add( this.barButtonOpenProject );
            this.rpgProjectProject.ItemLinks.Add( this.barButtonDeleteProject );
            this.rpgProjectProject.Name = "rpgProjectProject";
            this.rpgProjectProject.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgProjectProject, "rpgProjectProject");
            // 
            // rpgProjectScan
            // 
            this.rpgProjectScan.ItemLinks.Add( this.barButtonSaveAll );
            this.rpgProjectScan.ItemLinks.Add( this.barButtonImportScans );
            this.rpgProjectScan.ItemLinks.Add( this.barButtonExportSelectedScans );
            this.rpgProjectScan.Name = "rpgProjectScan";
            this.rpgProjectScan.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgProjectScan, "rpgProjectScan");
            // 
            // rpgProjectAlignment
            // 
            this.rpgProjectAlignment.AllowMinimize = false;
            this.rpgProjectAlignment.ItemLinks.Add( this.Lock, true );
            this.rpgProjectAlignment.ItemLinks.Add( this.barButtonAlignMeshGeometry, true );
            this.rpgProjectAlignment.ItemLinks.Add( this.barButtonAlignSelectedGeometry );
            this.rpgProjectAlignment.ItemLinks.Add( this.barButtonAlignFine );
            this.rpgProjectAlignment.ItemLinks.Add( this.barButtonAlignMarkers );
            this.rpgProjectAlignment.ItemLinks.Add( this.barButtonCopyLastAlign );
            this.rpgProjectAlignment.ItemLinks.Add( this.UndoAlign );
            this.rpgProjectAlignment.Name = "rpgProjectAlignment";
            this.rpgProjectAlignment.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgProjectAlignment, "rpgProjectAlignment");
            // 
            // rpgCombine
            // 
            this.rpgCombine.ItemLinks.Add( this.barButtonCombine );
            this.rpgCombine.ItemLinks.Add( this.buttonUnCombine );
            this.rpgCombine.ItemLinks.Add( this.buttonFinalize, true );
            this.rpgCombine.Name = "rpgCombine";
            this.rpgCombine.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgCombine, "rpgCombine");
            // 
            // rpgMarkers
            // 
            this.rpgMarkers.ItemLinks.Add( this.barButtonMarkersDropdown );
            this.rpgMarkers.Name = "rpgMarkers";
            this.rpgMarkers.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgMarkers, "rpgMarkers");
            // 
            // rpgTuning
            // 
            this.rpgTuning.ItemLinks.Add( this.buttonChangeGlobalScale );
            this.rpgTuning.ItemLinks.Add( this.buttonClearTuneData );
            this.rpgTuning.ItemLinks.Add( this.buttonClearAllTuneData );
            this.rpgTuning.Name = "rpgTuning";
            this.rpgTuning.ShowCaptionButton = false;
            resources.ApplyResources(this.rpgTuning, "rpgTuning");
            // 
            // rpSettings
            // 
            this.rpSettings.Name = "rpSettings";
            resources.ApplyResources(this.rpSettings, "rpSettings");
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // repositoryItemButtonEdit2
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit2, "repositoryItemButtonEdit2");
            this.repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemButtonEdit3
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit3, "repositoryItemButtonEdit3");
            this.repositoryItemButtonEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit3.Name = "repositoryItemButtonEdit3";
            // 
            // repositoryItemMemoExEdit1
            // 
            resources.ApplyResources(this.repositoryItemMemoExEdit1, "repositoryItemMemoExEdit1");
            this.repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemMemoExEdit1.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
            // 
            // repositoryItemTrackBar1
            // 
            this.repositoryItemTrackBar1.Name = "repositoryItemTrackBar1";
            // 
            // repositoryItemTrackBar2
            // 
            this.repositoryItemTrackBar2.Name = "repositoryItemTrackBar2";
            // 
            // repositoryItemTextEdit3
            // 
            resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // repositoryItemTextEdit4
            // 
            resources.ApplyResources(this.repositoryItemTextEdit4, "repositoryItemTextEdit4");
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // repositoryItemTextEdit5
            // 
            resources.ApplyResources(this.repositoryItemTextEdit5, "repositoryItemTextEdit5");
            this.repositoryItemTextEdit5.Name = "repositoryItemTextEdit5";
            // 
            // repositoryItemRadioGroup1
            // 
            this.repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
            // 
            // repositoryItemRadioGroup2
            // 
            this.repositoryItemRadioGroup2.Name = "repositoryItemRadioGroup2";
            // 
            // repositoryItemButtonEdit4
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit4, "repositoryItemButtonEdit4");
            this.repositoryItemButtonEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit4.Name = "repositoryItemButtonEdit4";
            // 
            // repositoryItemComboBox4
            // 
            resources.ApplyResources(this.repositoryItemComboBox4, "repositoryItemComboBox4");
            this.repositoryItemComboBox4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox4.Buttons"))))});
            this.repositoryItemComboBox4.Name = "repositoryItemComboBox4";
            // 
            // repositoryItemPopupContainerEdit1
            // 
            resources.ApplyResources(this.repositoryItemPopupContainerEdit1, "repositoryItemPopupContainerEdit1");
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit1.Buttons"))))});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            // 
            // repositoryItemComboBox5
            // 
            resources.ApplyResources(this.repositoryItemComboBox5, "repositoryItemComboBox5");
            this.repositoryItemComboBox5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox5.Buttons"))))});
            this.repositoryItemComboBox5.Name = "repositoryItemComboBox5";
            // 
            // repositoryItemMemoExEdit2
            // 
            resources.ApplyResources(this.repositoryItemMemoExEdit2, "repositoryItemMemoExEdit2");
            this.repositoryItemMemoExEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemMemoExEdit2.Buttons"))))});
            this.repositoryItemMemoExEdit2.Name = "repositoryItemMemoExEdit2";
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // repositoryItemButtonEdit5
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit5, "repositoryItemButtonEdit5");
            this.repositoryItemButtonEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit5.Name = "repositoryItemButtonEdit5";
            // 
            // repositoryItemComboBox6
            // 
            resources.ApplyResources(this.repositoryItemComboBox6, "repositoryItemComboBox6");
            this.repositoryItemComboBox6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox6.Buttons"))))});
            this.repositoryItemComboBox6.Name = "repositoryItemComboBox6";
            // 
            // ribbonStatusBar
            //  
            this.ribbonStatusBar.ItemLinks.Add( this.statusProjectName );
            this.ribbonStatusBar.ItemLinks.Add( this.statusNumberOfScans, true );
            this.ribbonStatusBar.ItemLinks.Add( this.StatusMessage, true );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonAddScript, true );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript0 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript1 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript2 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript3 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript4 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript5 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript6 );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScript7 );
            this.ribbonStatusBar.ItemLinks.Add( this.barMenuHotKeys, true );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonScriptEditor );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonRotaryControl );
            this.ribbonStatusBar.ItemLinks.Add( this.StatusIndicatorButton );
            this.ribbonStatusBar.ItemLinks.Add( this.buttonRefreshScanner );
            resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.MouseClick += new System.Windows.Forms.MouseEventHandler( this.ribbonStatusBar_MouseClick );
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Id = 9;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barEditItem1
            // 
            this.barEditItem1.Edit = this.repositoryItemTextEdit2;
            this.barEditItem1.EditValue = "Scan01";
            this.barEditItem1.Id = 6;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Id = 9;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem5
            // 
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 10;
            this.barButtonItem5.Name = "barButtonItem5";
            // 
            // barEditItem2
            // 
            this.barEditItem2.Edit = null;
            this.barEditItem2.Id = -1;
            this.barEditItem2.Name = "barEditItem2";
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // barButtonEnableLiveView
            // 
            this.barButtonEnableLiveView.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonEnableLiveView.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.barButtonEnableLiveView, "barButtonEnableLiveView");
            this.barButtonEnableLiveView.Id = 143;
            this.barButtonEnableLiveView.Name = "barButtonEnableLiveView";
            // 
            // barButtonGroup1
            // 
            this.barButtonGroup1.Id = -1;
            this.barButtonGroup1.Name = "barButtonGroup1";
            // 
            // defaultLookAndFeelFS3D
            // 
            this.defaultLookAndFeelFS3D.LookAndFeel.SkinName = "fs3dskin";
            // 
            // openZipFileDialog
            // 
            this.openZipFileDialog.DefaultExt = "zip";
            resources.ApplyResources(this.openZipFileDialog, "openZipFileDialog");
            // 
            // mainCtrl
            // 
            this.defaultToolTipControllerFS3D.SetAllowHtmlText( this.mainCtrl, ( (DevExpress.Utils.DefaultBoolean)( resources.GetObject( "mainCtrl.AllowHtmlText" ) ) ) );
            resources.ApplyResources(this.mainCtrl, "mainCtrl");
            this.mainCtrl.MenuBarVisible = false;
            this.mainCtrl.Name = "mainCtrl";
            // 
            // openFileImport
            // 
            resources.ApplyResources(this.openFileImport, "openFileImport");
            this.openFileImport.Multiselect = true;
            // 
            // defaultToolTipControllerFS3D
            // 
            this.defaultToolTipControllerFS3D.DefaultController.AutoPopDelay = 10000;
            this.defaultToolTipControllerFS3D.DefaultController.ReshowDelay = 1;
            // 
            // popupMenuScriptButtons
            // 
            this.popupMenuScriptButtons.ItemLinks.Add( this.barButtonRemoveButton );
            this.popupMenuScriptButtons.Name = "popupMenuScriptButtons";
            this.popupMenuScriptButtons.Ribbon = this.ribbon;
            // 
            // FS3DMainW
            // 
            this.defaultToolTipControllerFS3D.SetAllowHtmlText( this, ( (DevExpress.Utils.DefaultBoolean)( resources.GetObject( "$this.AllowHtmlText" ) ) ) );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mainCtrl);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.IsMdiContainer = true;
            this.Name = "FS3DMainW";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.FS3DMainW_FormClosing );
            this.Shown += new System.EventHandler( this.FS3DMainW_Shown );
            this.SizeChanged += new System.EventHandler( this.FS3DMainW_OnResize );
            ((System.ComponentModel.ISupportInitialize)( this.ribbon ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.barAndDockingController1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuExportType ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox3 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuUndoAlignType ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuCombine ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuMarkers ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuMarkerAlign ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuImportScanner ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuExportScanner ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuModeSelect ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit3 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemMemoExEdit1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTrackBar1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTrackBar2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit3 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit4 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemCheckEdit1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemCheckEdit2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemTextEdit5 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemRadioGroup1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemRadioGroup2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit4 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox4 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemPopupContainerEdit1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox5 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemMemoExEdit2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemMemoEdit1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemButtonEdit5 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox6 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.repositoryItemComboBox2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.popupMenuScriptButtons ) ).EndInit();
            this.ResumeLayout( false );
        }

        #endregion

    }
}
