/*
 * Builds the application's main ribbon window and wires its fixed lookups. The constructor
 * registers the form as UI.AppForm and runs InitializeComponent. It then builds three tables from
 * the ribbon fields: one pairs each ribbon page with a tab control created here, one pairs each
 * process control type with its mode button and layout flags, and one orders the eight script
 * buttons. After that it sets startup defaults in two settings stores, styles the ribbon, fills
 * the version text and attaches super tips. The resize handler only changes the form's right
 * padding, based on whether the window is maximized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommonUI;
using static Common.EngineHandler;
using Common.Resources;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using PluggableScannerBase;
using Common;
using CommonUI.Properties;
using System.Xml.Serialization;

//!
//! \addtogroup FS3D
//! @{
//! \file FS3DMainW.cs Main FS3D UI that hosts all process, control widget and other UI information.
//!
namespace LORBELIX
{
    public partial class FS3DMainW : RibbonForm
    {
        // Dynamic control containment members
        private Type currentProjectControl;
        /// <summary>
        /// Keyed by the process control's Type, so each control class appears at most once. The
        /// value pairs the ribbon mode button for that class with the layout flags for it. For
        /// example, typeof(ScanSetupCtrl) gives barButtonItemModeScan with ShowScanList. A repeated
        /// key in the collection initializer would throw ArgumentException while the form is being
        /// constructed.
        /// </summary>
        private readonly Dictionary<Type, Tuple<BarButtonItem, UI.ProjectControlLayoutFlags>> processControlLookup;
        /// <summary>
        /// Holds the eight script slot buttons in slot order, so an array index and the button's
        /// Tag always give the same slot number.
        /// </summary>
        private readonly BarButtonItem[] scriptButtons;

        /// <summary>
        /// The four tab controls are readonly and are created once in the constructor, so the same
        /// instances last for the life of the form.
        /// </summary>
        private readonly GettingStartedTab gettingStartedTab;
        private readonly ScannerTab scannerTab;
        private readonly ProjectTab projectTab;
        private readonly SettingsTab settingsTab;
        /// <summary>
        /// Pairs each ribbon page with the tab control created for it. Each of the four pages is a
        /// distinct key, so a page can be looked up to find the single control that belongs to it.
        /// </summary>
        private readonly Dictionary<RibbonPage, XtraUserControl> tabPageLookup;

        private static AutomationForm automationForm;

        private bool isUpdatingExportTypes;

        private RibbonControl ribbon;
        private RibbonStatusBar ribbonStatusBar;
        private BarAndDockingController barAndDockingController1;
        private RibbonPage rpGettingStarted;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private RepositoryItemButtonEdit repositoryItemButtonEdit2;
        private RepositoryItemTextEdit repositoryItemTextEdit2;
        private RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
        private RepositoryItemButtonEdit repositoryItemButtonEdit3;
        private BarButtonItem barButtonItem3;
        private BarEditItem barEditItem1;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem5;
        private RepositoryItemTrackBar repositoryItemTrackBar1;
        private RepositoryItemTrackBar repositoryItemTrackBar2;
        private RepositoryItemTextEdit repositoryItemTextEdit3;
        private RepositoryItemTextEdit repositoryItemTextEdit4;
        private BarButtonItem barButtonOpenProject;
        private BarButtonItem buttonNewProject;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private BarButtonItem barButtonAutoconnect;
        private RepositoryItemComboBox repositoryItemComboBox1;
        private RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private RibbonPage rpCalibration;
        private BarButtonItem barButtonExportSelectedScans;
        private BarStaticItem statusProjectName;
        private BarStaticItem statusNumberOfScans;
        private PopupMenu popupMenuExportType;
        private BarCheckItem barCheckExport3D3;
        private BarCheckItem barCheckExportASC;
        private BarCheckItem barCheckExportOBJ;
        private BarCheckItem barCheckExportPLY;
        private BarCheckItem barCheckExportSTL;
        private RepositoryItemTextEdit repositoryItemTextEdit5;
        private RepositoryItemRadioGroup repositoryItemRadioGroup1;
        private RepositoryItemRadioGroup repositoryItemRadioGroup2;
        private BarButtonItem barButtonSaveAll;
        private BarButtonItem barButtonImportScans;
        private BarEditItem barEditItem2;
        private RepositoryItemComboBox repositoryItemComboBox2;
        private BarButtonItem barButtonEnableLiveView;
        private BarButtonGroup barButtonGroup1;
        private RepositoryItemComboBox repositoryItemComboBox3;
        private RepositoryItemButtonEdit repositoryItemButtonEdit4;
        private BarEditItem barEditProjectorPattern;
        private RepositoryItemComboBox repositoryItemComboBox4;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private RepositoryItemComboBox repositoryItemComboBox5;
        private BarButtonItem Lock;
        private DefaultLookAndFeel defaultLookAndFeelFS3D;
        private BarButtonItem License;
        private RibbonPageGroup rpgGettingStarted;
        private BarButtonItem barButtonDeleteProject;
        public BarListItem StatusMessage;
        public BarButtonItem StatusIndicatorButton;
        private BarButtonItem barButtonExportProject;
        private BarButtonItem barButtonImportProject;
        private OpenFileDialog openZipFileDialog;
        private BarButtonItem barButtonDebug;
        private BarCheckItem barCheckExportSSRaw;
        private BarButtonItem UndoAlign;
        private RepositoryItemMemoExEdit repositoryItemMemoExEdit2;
        private RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private RepositoryItemButtonEdit repositoryItemButtonEdit5;
        private RepositoryItemComboBox repositoryItemComboBox6;
        private BarCheckItem barCheckExportDepth;
        private BarCheckItem barCheckExportDepthText;
        private RibbonPage rpPostProcess;
        private RibbonPageGroup rpgProjectMode;
        private RibbonPageGroup rpgProjectAlignment;
        internal MainCtrl mainCtrl;
        private RibbonPage rpSettings;
        private OpenFileDialog openFileImport;
        private FolderBrowserDialog ExportFolderBrowser;
        private BarButtonItem buttonScriptEditor;
        private BarButtonItem buttonUnCombine;
        private BarButtonItem buttonFinalize;
        private RibbonPageGroup rpgProjectScan;
        private BarButtonItem barButtonCombine;
        private RibbonPageGroup rpgProjectProject;
        private BarButtonItem buttonClearTuneData;
        private BarButtonItem buttonClearAllTuneData;
        private BarButtonItem buttonCalibTuning;
        private BarButtonItem buttonChangeGlobalScale;
        private RibbonPageGroup rpgTuning;
        private BarButtonItem barButtonCopyLastAlign;
        private BarButtonItem barButtonCalibrationPanel;
        private BarButtonItem barButtonProjectPanel;
        private RibbonPageGroup rpgCombine;
        private PopupMenu popupMenuCombine;
        private BarCheckItem barCheckAdvancedCombine;
        private DefaultToolTipController defaultToolTipControllerFS3D;
        private BarStaticItem statusVersionInfo;
        private BarCheckItem barCheckOverlappedMerge;
        private BarCheckItem barCheckExportFBX;
        private BarCheckItem barCheckExportMarkers;
        private BarButtonItem barButtonMarkersDropdown;
        private RibbonPageGroup rpgMarkers;
        private BarButtonItem barButtonTest;
        private BarButtonItem buttonRotaryControl;
        private BarButtonItem barButtonAddScanner;
        private RibbonPageGroup rpgScanners;
        private BarButtonItem barButtonRemoveScanner;
        private BarButtonItem barButtonScannerRename;
        private BarSubItem barMenuHotKeys;
        private BarButtonItem buttonAddScript;
        private BarButtonItem buttonScript0;
        private BarButtonItem buttonScript1;
        private BarButtonItem buttonScript2;
        private BarButtonItem buttonScript3;
        private BarButtonItem buttonScript4;
        private BarButtonItem buttonScript5;
        private BarButtonItem buttonScript6;
        private BarButtonItem buttonScript7;
        private PopupMenu popupMenuScriptButtons;
        private BarButtonItem barButtonRemoveButton;
        private BarCheckItem barCheckGlobalAlign;
        private PopupMenu popupMenuMarkers;
        private BarButtonItem barButtonItemMarkersExport;
        private BarButtonItem barButtonItemMarkersImport;
        private BarButtonItem barButtonItemMarkersScale;
        private PopupMenu popupMenuUndoAlignType;
        private BarButtonItem barButtonItemUndoAlign;
        private BarButtonItem barButtonItemResetPosition;
        private BarButtonItem barButtonImportScanner;
        private BarButtonItem barButtonItemImportScannerPTGrey;
        private BarButtonItem barButtonItemImportScannerSpinnaker;
        private BarButtonItem barButtonItemImportScannerFile;
        private BarButtonItem barButtonExportScanner;
        private BarButtonItem barButtonItemExportScannerCamera;
        private BarButtonItem barButtonItemExportScannerFile;
        private BarButtonItem barButtonItemModeSelect;
        private BarButtonItem barButtonItemModeTextureTool;
        private PopupMenu popupMenuModeSelect;
        private BarButtonItem barButtonItemModeCalculateDeviation;
        private BarButtonItem barButtonItemModeScanningVolume;
        private BarButtonItem barButtonItemModeCalibTuning;
        private BarButtonItem barButtonItemModeScan;
        private BarButtonItem barButtonItemModeMeshEditor;
        private BarButtonItem barButtonItemModeHoleFilling;
        private BarButtonItem barButtonItemModeTransformTool;
        private BarButtonItem barButtonItemModeCoOrdinateTool;
        private BarButtonItem buttonRefreshScanner;
        private BarButtonItem barButtonProject;
        private BarButtonItem barButtonAlignMeshGeometry;
        private BarButtonItem barButtonAlignSelectedGeometry;
        private BarButtonItem barButtonAlignFine;
        private BarButtonItem barButtonAlignMarkers;
        private PopupMenu popupMenuMarkerAlign;
        private BarCheckItem barCheckReferenceMarkerOnly;
        private PopupMenu popupMenuExportScanner;
        private PopupMenu popupMenuImportScanner;
        private BarButtonItem barButtonGeomagicWrap;
        private BarButtonItem barCheckEnableAdvancedCombine;
        private BarButtonItem barButtonItemExportConvertToCarbon;
        private BarButtonItem barButtonChangeToHandheldMode;
        
        //! FS3DMainW constructor
        internal FS3DMainW()
        {
            // Singleton
            UI.AppForm = this;

            // Must run before the lookups below, because they read ribbon page and button fields
            // that are expected to be set by this call. A null RibbonPage used as a dictionary key
            // would make the initializer throw ArgumentNullException. A null script button would
            // fail with NullReferenceException when its Tag is set.
            InitializeComponent();

            // Created after InitializeComponent and before tabPageLookup, because the lookup
            // stores these instances as its values.
            gettingStartedTab = new GettingStartedTab();
            scannerTab = new ScannerTab();
            projectTab = new ProjectTab();
            settingsTab = new SettingsTab();

            // Maps the Getting Started page to gettingStartedTab, Calibration to scannerTab, Post
            // Process to projectTab and Settings to settingsTab.
            tabPageLookup = new Dictionary<RibbonPage, XtraUserControl>
            {
                {rpGettingStarted, gettingStartedTab},
                {rpCalibration, scannerTab},
                {rpPostProcess, projectTab},
                {rpSettings, settingsTab},
            };

            // Nine control types are registered. ReprojectTextureCtrlN and ScanAnalysisCtrl carry
            // UI.ProjectControlLayoutFlags.None, and the other seven carry ShowScanList. Both
            // calibration tuning entries point at the same Ballbar_Tuning tip text, but each has
            // its own mode button here.
            processControlLookup = new Dictionary<Type, Tuple<BarButtonItem, UI.ProjectControlLayoutFlags>>
            {
                // Scan mode will run a scan and we want the scanlist visible in this case
                {typeof(ScanSetupCtrl), 
                    Tuple.Create(barButtonItemModeScan, UI.ProjectControlLayoutFlags.ShowScanList)},
                // Texture tool may run globalalign and delete models so we disable these
                {typeof(ReprojectTextureCtrlN),
                    Tuple.Create(barButtonItemModeTextureTool, UI.ProjectControlLayoutFlags.None)},
                // Calculate deviation may automerge with align so we disable some ui for inproc reasons.
                // it's also full screen and thus *DOES NOT* have the scan list visible, so don't include it here
                {typeof(ScanAnalysisCtrl), 
                    Tuple.Create(barButtonItemModeCalculateDeviation, UI.ProjectControlLayoutFlags.None)},
                // Calib tuning will automerge with align after tuning is complete
                {typeof(CalibTuningCtrl), 
                    Tuple.Create(barButtonItemModeCalibTuning, UI.ProjectControlLayoutFlags.ShowScanList)},
                // Modes where the scan list should be visible
                {typeof(PostProcessCtrl), 
                    Tuple.Create(barButtonItemModeMeshEditor, UI.ProjectControlLayoutFlags.ShowScanList)},
                {typeof(PresetCtrl), 
                    Tuple.Create(barButtonItemModeScanningVolume, UI.ProjectControlLayoutFlags.ShowScanList)},
                {typeof(HoleFillCtrl), 
                    Tuple.Create(barButtonItemModeHoleFilling, UI.ProjectControlLayoutFlags.ShowScanList)},
                {typeof(TransformCtrl), 
                    Tuple.Create(barButtonItemModeTransformTool, UI.ProjectControlLayoutFlags.ShowScanList)},
                {typeof(MeasurementToolCtrl), 
                    Tuple.Create(barButtonItemModeCoOrdinateTool, UI.ProjectControlLayoutFlags.ShowScanList)},
            };

            // The order is significant: position i holds buttonScripti, and the loop below copies
            // that position into each button's Tag.
            scriptButtons = new BarButtonItem[]
            {
                buttonScript0, buttonScript1, buttonScript2, buttonScript3,
                buttonScript4, buttonScript5, buttonScript6, buttonScript7
            };
            // Runs over scriptButtons.Length, which is 8, so indices 0 through 7 are assigned and
            // no slot is skipped.
            for (int i = 0; i < scriptButtons.Length; i++)
            {
                // Stores the index as a boxed int. For example, buttonScript3.Tag becomes 3, and
                // the slot can be recovered from the button alone by casting Tag back to int.
                scriptButtons[i].Tag = i;
            }

            // Default values
            Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;
            // These settings are assigned on every construction of the form. Any value loaded from
            // stored settings is therefore replaced in memory for this run: multi-select is turned
            // on and HE mesh loading is turned off.
            Properties.Settings.Default._ScanTreeAllowMultiSelect = true;
            // Set here, before any project can be opened from this window, so project loading sees
            // false unless something changes it later.
            Properties.Settings.Default._Project_LoadHEMesh = false;

            // Writes to the settings of the PluggableScannerBase assembly rather than this
            // project's settings. Hand scanning starts off each time this form is constructed.
            PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan = false;

            // Styling the ribbon
            barAndDockingController1.AppearancesBar.ItemsFont = AppearanceObject.DefaultFont;
            
            // Opens the window on the Getting Started page, which is the first key in
            // tabPageLookup.
            ribbon.SelectedPage = rpGettingStarted;

            // Turns off Alt-key activation of the bar manager's menus, so pressing Alt alone is
            // not taken by the ribbon's menu handling.
            ribbon.Manager.UseAltKeyForMenu = false;

            // Sets the form and taskbar icon from the shared skin resources rather than from a
            // per-form resource.
            Icon = FS3DSkin.AppIcon;

            // Fills the version status item from a resource format string. The second argument is
            // the pointer size in bits, so a 64-bit process shows 64 (8 bytes × 8) and a 32-bit
            // process shows 32 (4 × 8). The version comes from the executing assembly, which is
            // the one containing this form.
            statusVersionInfo.Caption = string.Format(
                    Common.Resources.Messages.UI_VersionAndBits,
                    Assembly.GetExecutingAssembly().GetName().Version,
                    IntPtr.Size*8);

            // Subscribed after InitializeComponent, because ribbon.Manager must exist before a
            // handler can be attached to it.
            ribbon.Manager.HighlightedLinkChanged += Manager_HighlightedLinkChanged;

            // Each call attaches a title string and a body string from CommonUI resources as a
            // super tip on one ribbon item. The items are independent, so the order of these calls
            // does not matter.
            UIUtility.SetSuperTip(barMenuHotKeys, CommonUI.Properties.Resources.Hot_Keys, CommonUI.Properties.Resources.Hot_Keys_Text);
            UIUtility.SetSuperTip(barButtonOpenProject, CommonUI.Properties.Resources.Open_Project, CommonUI.Properties.Resources.Open_Project_Text);
            UIUtility.SetSuperTip(buttonNewProject, CommonUI.Properties.Resources.New_Project, CommonUI.Properties.Resources.New_Project_Text);
            UIUtility.SetSuperTip(barButtonExportSelectedScans, CommonUI.Properties.Resources.Export_Model, CommonUI.Properties.Resources.Export_Model_Text);
            UIUtility.SetSuperTip(barButtonSaveAll, CommonUI.Properties.Resources.Save_All, CommonUI.Properties.Resources.Save_All_Text);
            UIUtility.SetSuperTip(barButtonImportScans, CommonUI.Properties.Resources.Import_Model, CommonUI.Properties.Resources.Import_Model_Text);
            UIUtility.SetSuperTip(Lock, CommonUI.Properties.Resources.Lock, CommonUI.Properties.Resources.Lock_Text);
            UIUtility.SetSuperTip(License, CommonUI.Properties.Resources.License, CommonUI.Properties.Resources.License_Text);
            UIUtility.SetSuperTip(barButtonDeleteProject, CommonUI.Properties.Resources.Delete_Project, CommonUI.Properties.Resources.Delete_Project_Text);
            UIUtility.SetSuperTip(barButtonDebug, CommonUI.Properties.Resources.Show_Source_Images, CommonUI.Properties.Resources.Show_Source_Images_Text);
            UIUtility.SetSuperTip(UndoAlign, CommonUI.Properties.Resources.Undo_Align, CommonUI.Properties.Resources.Undo_Align_Text);
            UIUtility.SetSuperTip(buttonScriptEditor, CommonUI.Properties.Resources.Show_Script_Editor, CommonUI.Properties.Resources.Show_Script_Editor_Text);
            UIUtility.SetSuperTip(buttonUnCombine, CommonUI.Properties.Resources.Uncombine, CommonUI.Properties.Resources.Uncombine_Text);
            UIUtility.SetSuperTip(buttonFinalize, CommonUI.Properties.Resources.Finalize, CommonUI.Properties.Resources.Finalize_Text);
            UIUtility.SetSuperTip(barButtonCombine, CommonUI.Properties.Resources.Combine, CommonUI.Properties.Resources.Combine_Text);
            UIUtility.SetSuperTip(buttonClearTuneData, CommonUI.Properties.Resources.Clear_Tuning, CommonUI.Properties.Resources.Clear_Tuning_Text);
            UIUtility.SetSuperTip(buttonClearAllTuneData, CommonUI.Properties.Resources.Clear_All_Tuning, CommonUI.Properties.Resources.Clear_All_Tuning_Text);
            // The same Ballbar_Tuning title and text are used again for
            // barButtonItemModeCalibTuning, so changing these resources changes both tips.
            UIUtility.SetSuperTip(buttonCalibTuning, CommonUI.Properties.Resources.Ballbar_Tuning, CommonUI.Properties.Resources.Ballbar_Tuning_Text);
            UIUtility.SetSuperTip(buttonChangeGlobalScale, CommonUI.Properties.Resources.Change_GlobalScale, CommonUI.Properties.Resources.Change_GlobalScale_Text);
            UIUtility.SetSuperTip(barButtonCopyLastAlign, CommonUI.Properties.Resources.Repeat_Align, CommonUI.Properties.Resources.Repeat_Align_Text);
            UIUtility.SetSuperTip(barButtonCalibrationPanel, CommonUI.Properties.Resources.Scanners_Panel, CommonUI.Properties.Resources.Scanners_Panel_Text);
            UIUtility.SetSuperTip(barButtonProjectPanel, CommonUI.Properties.Resources.Project_Panel, CommonUI.Properties.Resources.Project_Panel_Text);
            UIUtility.SetSuperTip(barButtonItemMarkersImport, CommonUI.Properties.Resources.Import_Markers, CommonUI.Properties.Resources.Import_Markers_Text);
            UIUtility.SetSuperTip(barButtonItemMarkersExport, CommonUI.Properties.Resources.Export_Markers, CommonUI.Properties.Resources.Export_Markers_Text);
            UIUtility.SetSuperTip(barButtonItemMarkersScale, CommonUI.Properties.Resources.Imported_Markers_Scale, CommonUI.Properties.Resources.Imported_Markers_Scale_Text);
            UIUtility.SetSuperTip(buttonRotaryControl, CommonUI.Properties.Resources.Show_Rotary_Control, CommonUI.Properties.Resources.Show_Rotary_Control_Text);
            UIUtility.SetSuperTip(buttonRefreshScanner, CommonUI.Properties.Resources.Reconnect_Scanner, CommonUI.Properties.Resources.Reconnect_Scanner_Text);
            UIUtility.SetSuperTip(barButtonItemModeScan, CommonUI.Properties.Resources.Scan_Mode, CommonUI.Properties.Resources.Scan_Mode_Text);
            // The title and the text come from differently named resources, TransformTool_Mode and
            // Transform_Tool_Text, so both names must be kept in step when editing this tip.
            UIUtility.SetSuperTip(barButtonItemModeTransformTool, CommonUI.Properties.Resources.TransformTool_Mode, CommonUI.Properties.Resources.Transform_Tool_Text);
            UIUtility.SetSuperTip(barButtonItemModeMeshEditor, CommonUI.Properties.Resources.Mesh_Editor, CommonUI.Properties.Resources.Mesh_Editor_Text);
            UIUtility.SetSuperTip(barButtonItemModeHoleFilling, CommonUI.Properties.Resources.Fill_Holes, CommonUI.Properties.Resources.Fill_Holes_Text);
            UIUtility.SetSuperTip(barButtonItemModeTextureTool, CommonUI.Properties.Resources.Texture_Tool, CommonUI.Properties.Resources.Texture_Tool_Text);
            UIUtility.SetSuperTip(barButtonItemModeCalculateDeviation, CommonUI.Properties.Resources.Calculate_Deviation, CommonUI.Properties.Resources.Calculate_Deviation_Text);
            UIUtility.SetSuperTip(barButtonItemModeScanningVolume, CommonUI.Properties.Resources.Scanning_Volume, CommonUI.Properties.Resources.Scanning_Volume_Text);
            UIUtility.SetSuperTip(barButtonItemModeCalibTuning, CommonUI.Properties.Resources.Ballbar_Tuning, CommonUI.Properties.Resources.Ballbar_Tuning_Text);
            // The title resource is Coordinate_Mode, while the text resource is spelled
            // CoOrdinate_Tool_Text. Both names have to match the resource file exactly.
            UIUtility.SetSuperTip(barButtonItemModeCoOrdinateTool, CommonUI.Properties.Resources.Coordinate_Mode, CommonUI.Properties.Resources.CoOrdinate_Tool_Text);
            // This sets the tip for the add-script button only. The eight slot buttons in
            // scriptButtons get no super tip in this constructor.
            UIUtility.SetSuperTip(buttonAddScript, CommonUI.Properties.Resources.Add_Script_Button, CommonUI.Properties.Resources.Add_Script_Button_Text);

            // Copies the stored marker setting into the check item once, at construction. Nothing
            // in this constructor writes the check state back to the setting.
            barCheckReferenceMarkerOnly.Checked = Properties.Settings.Default.Global_Marker_UseImportedMarkerAsOnlyTarget; 
        }

        /// <summary>
        /// Runs on every resize, including maximize and restore. Because of that, the padding
        /// always follows the current window state rather than the state the window had before.
        /// </summary>
        private void FS3DMainW_OnResize(object sender, EventArgs e)
        {
            // Maximized windows get a right padding of 0. Any other state, including normal and
            // minimized, gets 7. For example, maximizing drops the margin from 7 to 0, and
            // restoring sets it back to 7.
            if (WindowState == FormWindowState.Maximized)
            {
                // Padding is a struct, so the property returns a copy. Its Right value can only be
                // changed on a local copy, which is then assigned back to the property. Writing
                // Padding.Right directly does not compile.
                var padding = Padding;
                padding.Right = 0;

                // Assigning the whole struct back is what applies the change. The Left, Top and
                // Bottom values are kept as they were in the copy.
                Padding = padding;
            }
            else
            {
                var padding = Padding;
                // The same copy-modify-assign pattern as the maximized branch is used here, but
                // with a 7-pixel right margin. The other three sides are left as the form had
                // them.
                padding.Right = 7;

                Padding = padding;
            }
        }
    }
}
//@}
