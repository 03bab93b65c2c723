/*
 * Scan setup panel built as a DevExpress WinForms control and used as one of the application's
 * states. The constructor builds the designer controls, binds them to the application and scanner
 * settings, fills the lookup-driven lists and subscribes to scan-manager and engine events. Almost
 * every handler then funnels into updateUI, which recomputes visibility and enablement from
 * scanner capabilities, the licence and the cached handScanEnabled flag. Engine events can arrive
 * off the UI thread, so they are marshalled through EngineHandler.Invoke before touching controls.
 * A handheld scan moves from start to pause or resume, then end, then preview removal, and the
 * panel stays disabled until that last step. The ignoreEvents, ignoreAlignmentType and
 * ignoreGenerateType flags stop handlers from writing settings back while the code sets controls
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using CommonUI;
using PluggableScannerBase;
using Common;

namespace LORBELIX {

	/// <summary>
	/// The three attributes only silence code-analysis warnings about coupling, complexity and
	/// naming. OnEnterState and OnLeaveState override the state hooks, so they run when this panel
	/// becomes, or stops being, the active state.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling"), SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	public class ScanSetupCtrl : IProjectState {

		/// <summary>
		/// Maximum FPS for handheld scan.
		/// </summary>
		const int maxHandscanFPS = 10;
		
		/// <summary>
		/// Order matters: the generate combo box is filled in this order and its SelectedIndex,
		/// bound to Scanning_Generation_Type, indexes back into this list. For example, index 2 is
		/// CAPTURE, which disables clean-up and alignment in updateCleanUp and updateGenerateType.
		/// </summary>
		private List<Tuple<Engine.GenerateType, string>> meshTypeLookup = new List<Tuple<Engine.GenerateType, string>>() {
			Tuple.Create(Engine.GenerateType.MESH, Common.Resources.Messages.UI_Mesh),
			Tuple.Create(Engine.GenerateType.POINTS, Common.Resources.Messages.UI_Points),
			Tuple.Create(Engine.GenerateType.CAPTURE, Common.Resources.Messages.UI_CaptureOnly)
		};

		/// <summary>
		/// Index order runs from NONE (0) to EXTREME (4). comboBoxCleanUp_SelectedIndexChanged
		/// takes the entry at the selected index and passes its enum value as an int to
		/// Engine.SetCleanUpType; index 2, for example, sends STANDARD.
		/// </summary>
		private List<Tuple<PluggableScannerBase.CleanUpType, string>> cleanupLookup = new List<Tuple<PluggableScannerBase.CleanUpType, string>>() {
			Tuple.Create(CleanUpType.NONE, Common.Resources.Messages.UI_None),
			Tuple.Create(CleanUpType.RELAXED, Common.Resources.Messages.UI_Relaxed),
			Tuple.Create(CleanUpType.STANDARD, Common.Resources.Messages.UI_Standard),
			Tuple.Create(CleanUpType.HIGH, Common.Resources.Messages.UI_High),
			Tuple.Create(CleanUpType.EXTREME, Common.Resources.Messages.UI_Extreme)
		};

		/// <summary>
		/// Each float is a grey factor used both for the 16x16 swatch image and for the item value,
		/// 255 * factor per channel. The last entry only gives the Custom slot a first placeholder
		/// swatch, which updateTexturePanel replaces with the stored colour when that colour
		/// matches neither black nor white.
		/// </summary>
		private List<Tuple<float, string>> projectorTextureColorLookup = new List<Tuple<float, string>>() {
			Tuple.Create(0f, Common.Resources.Messages.UI_Black),
			Tuple.Create(1f, Common.Resources.Messages.UI_White),
			Tuple.Create(1f, Common.Resources.Messages.UI_Custom)
		};

		/// <summary>
		/// Holds the most recent form opened by the apply cut plane button; its applied flag is
		/// read when it closes to choose between the apply and reset buttons.
		/// </summary>
		private HandheldCutplaneForm cutplaneForm;
		/// <summary>
		/// Created once in the constructor from this control and toolTipController, and then only
		/// held.
		/// </summary>
		private ToolTipEnforcer tipEnforcer;

		/// <summary>
		/// Built lazily on the first updateTexturePanel call; its last image is removed and
		/// re-added whenever a custom colour is shown.
		/// </summary>
		private ImageCollection projectorTextureColors;
		/// <summary>
		/// True while code is setting controls itself; the texture list, texture checkbox and scan
		/// mode radio handlers return early while it is set.
		/// </summary>
		private bool ignoreEvents = false;
		/// <summary>
		/// Last easy-scan value seen by updateScanOptions, compared with the current setting to
		/// detect a flip that must save or restore HDR.
		/// </summary>
		private bool easyScanStoredEnable = false;
		/// <summary>
		/// Cached copy of Scanning_HandScan that most update methods read to choose between the
		/// fixed and handheld layouts. It is refreshed on calibration, connection and mode changes,
		/// and forced false when more than one scanner is connected.
		/// </summary>
		private bool handScanEnabled = false;

		/// <summary>
		/// Rotary is switched off in settings before InitializeComponent, so the rotary checkbox
		/// binding always starts unchecked at startup, whatever was saved.
		/// </summary>
		internal ScanSetupCtrl() {
			LORBELIX.Properties.Settings.Default.Scanning_Rotary_Enabled = false; // Default will disable the rotary when start up.

			// Creates every control and its designer bindings; every statement below that touches
			// a control depends on it having run.
			InitializeComponent();
			// Without a UI only the designer controls exist; no bindings, event subscriptions or
			// list contents are set up below.
			if(!UI.Exists)
				return;

			// Each binding is followed by an explicit assignment so the control shows the current
			// setting at once rather than waiting for the first property change.
			trackBarControlMeshDensity.DataBindings.Add(new System.Windows.Forms.Binding("Value", PluggableScannerBase.Properties.Settings.Default, "Processing_Decimate_On_Scan", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			// This assignment raises trackBarControlMeshDensity_ValueChanged, which writes the
			// value back to the setting and sets the tooltip, e.g. "10%".
			trackBarControlMeshDensity.Value = PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan;
			checkEditHDR.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", PluggableScannerBase.Properties.Settings.Default, "Scanning_HDR_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			checkEditHDR.EditValue = PluggableScannerBase.Properties.Settings.Default.Scanning_HDR_Enabled;
			checkEditLiveScan.DataBindings.Add(new System.Windows.Forms.Binding("Checked", PluggableScannerBase.Properties.Settings.Default, "Scanning_MotionDetector_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			checkEditLiveScan.Checked = PluggableScannerBase.Properties.Settings.Default.Scanning_MotionDetector_Enabled;
			checkEditExternalTrigger.DataBindings.Add(new System.Windows.Forms.Binding("Checked", PluggableScannerBase.Properties.Settings.Default, "Scanning_ExternalTriggerEnabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			spinEditMeshSmoothing.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", PluggableScannerBase.Properties.Settings.Default, "Processing_Generation_Smooth_Passes", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			spinEditMeshSmoothing.EditValue = PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_Passes;

			// Start and stop of every scan manager re-runs updateScanOptions so the scan button
			// switches between STOP and SCAN/EASY SCAN.
			LiveScanManager.Started += updateScanOptions;
			LiveScanManager.Stopped += updateScanOptions;
			// Motion detection during live scan opens a progress dialog through
			// activeMotionStarted.
			LiveScanManager.MotionStarted += activeMotionStarted;
			ExternalTriggerScanManager.Started += updateScanOptions;
			ExternalTriggerScanManager.Stopped += updateScanOptions;
			HandScanManager.Started += updateScanOptions;
			HandScanManager.Stopped += updateScanOptions;

			// Also fires for changes made through this panel's own bindings, such as the marker
			// detection checkbox and the projected colour setting.
			LORBELIX.Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;
			// Remembers the easy-scan state so updateScanOptions can tell when it flips and save
			// or restore HDR.
			easyScanStoredEnable = LORBELIX.Properties.Settings.Default.Scanning_EasyScan_Enabled;

			// Setting the selected index below raises comboBoxGenerate_SelectedIndexChanged, which
			// runs updateUI and a project update before the rest of the constructor has finished.
			comboBoxGenerate.Properties.Items.Clear();
			foreach (var item in this.meshTypeLookup) comboBoxGenerate.Properties.Items.Add(item.Item2);
			// The generate and clean-up combo boxes are filled in lookup order, so the stored
			// setting is an index into meshTypeLookup or cleanupLookup and must stay in range.
			comboBoxGenerate.SelectedIndex = LORBELIX.Properties.Settings.Default.Scanning_Generation_Type;

			comboBoxCleanUp.Properties.Items.Clear();
			foreach (var item in this.cleanupLookup) comboBoxCleanUp.Properties.Items.Add(item.Item2);
			// Raises comboBoxCleanUp_SelectedIndexChanged, so the stored clean-up type is also
			// sent to the engine at startup.
			comboBoxCleanUp.SelectedIndex = LORBELIX.Properties.Settings.Default.Processing_Generation_CleanUp;

			// A zero or negative stored count leaves the designer's default text in the combo box.
			if (LORBELIX.Properties.Settings.Default.Scanning_Rotary_NumScans > 0) {
				comboBoxEdit360NumScans.Text = LORBELIX.Properties.Settings.Default.Scanning_Rotary_NumScans.ToString();
			}
			// Called directly to fill the degrees-per-scan label; it needs
			// comboBoxEdit360NumScans.Text to parse as an integer at this point.
			comboBoxEdit360NumScans_EditValueChanged(null, null);
			// No update mode is given, so the WinForms default applies and the setting is written
			// when the control validates, not on each change.
			checkEditEnableTexture.DataBindings.Add("Checked", PluggableScannerBase.Properties.Settings.Default, "Scanning_Texture_EnableTextureCapture");

			// Setting supertip help for some ctrls
			CommonUI.UIUtility.SetSuperTip(this.comboBoxGenerate, CommonUI.Properties.Resources.Generate_Title, CommonUI.Properties.Resources.Scan_Generate_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxAlignmentType, CommonUI.Properties.Resources.Scan_Alignment_Title, CommonUI.Properties.Resources.Scan_Alignment_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxCleanUp, CommonUI.Properties.Resources.Clean_Up, CommonUI.Properties.Resources.Clean_Up_Text);
			CommonUI.UIUtility.SetSuperTip(this.spinEditMeshSmoothing, CommonUI.Properties.Resources.Smooth, CommonUI.Properties.Resources.Smooth_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkMarkerDetection, CommonUI.Properties.Resources.Enable_Marker_Detection_Title, CommonUI.Properties.Resources.Enable_Marker_Detection_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkIgnoreCutPlanes, CommonUI.Properties.Resources.Ignore_Preset_Cut_Planes_Title, CommonUI.Properties.Resources.Ignore_Preset_Cut_Planes_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditEnableTexture, CommonUI.Properties.Resources.Texture_Capture, CommonUI.Properties.Resources.Texture_Capture_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditEnableAutoScan, CommonUI.Properties.Resources.Easy_Scan, CommonUI.Properties.Resources.Easy_Scan_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditHDR, CommonUI.Properties.Resources.HDR_Scan, CommonUI.Properties.Resources.HDR_Scan_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditWidePhase, CommonUI.Properties.Resources.High_Sensitivity, CommonUI.Properties.Resources.High_Sensitivity_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditEnableRotary, CommonUI.Properties.Resources.Rotary, CommonUI.Properties.Resources.Rotary_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditLiveScan, CommonUI.Properties.Resources.Live_Scan, CommonUI.Properties.Resources.Live_Scan_Tooltip_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEditExternalTrigger, CommonUI.Properties.Resources.External_Trigger, CommonUI.Properties.Resources.External_Trigger_Tooltip_Text);
			CommonUI.UIUtility.SetSuperTip(this.autoExposureButton, CommonUI.Properties.Resources.Auto_Exposure, CommonUI.Properties.Resources.Auto_Exposure_Text);
			
			// Init value for Handheld Scan Mode
			handScanEnabled = PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan;
			// ScanMode values double as radio button indices: the scanner item is
			// SCAN_MODE_SCANNER and the handheld item is SCAN_MODE_HANDHELD.
			radioGroupScanMode.SelectedIndex = 
				PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan ? 
				(int)ScanMode.SCAN_MODE_HANDHELD: 
				(int)ScanMode.SCAN_MODE_SCANNER;

			// Item order defines the stored Scanning_HandScan_Detail_Level_Index: 0 standard, 1
			// high, 2 maximum.
			comboBoxHandheldDetail.Properties.Items.Clear();
			comboBoxHandheldDetail.Properties.Items.Add(Common.Resources.Messages.UI_HandheldGenerate_Details_Standard);
			comboBoxHandheldDetail.Properties.Items.Add(Common.Resources.Messages.UI_HandheldGenerate_Details_High);
			comboBoxHandheldDetail.Properties.Items.Add(Common.Resources.Messages.UI_HandheldGenerate_Details_Maximum);

			// Only the standard preset is listed, so index 0 is the only selectable entry.
			comboBoxHandheldPreset.Properties.Items.Clear();
			comboBoxHandheldPreset.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_Preset_Standard);
			// Handheld feature preset is disabled
			comboBoxHandheldPreset.Enabled = false;

			// Debug format index 0 is STL and 1 is internal; updateHandheldOptionUI shows this
			// combo only while debug mode is checked.
			comboBoxHandheldDebugFormat.Properties.Items.Clear();
			comboBoxHandheldDebugFormat.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_DebugFormat_STL);
			comboBoxHandheldDebugFormat.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_DebugFormat_Internal);
			comboBoxHandheldDebugFormat.Enabled = false;

			// Capacity is one "max" entry plus maxHandscanFPS numeric entries, 11 items in total.
			comboBoxHandScanFPS.Properties.Items.Clear();
			comboBoxHandScanFPS.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_FPS_Max);
			// Item 0 is "max" and items 1..10 are 10 down to 1 FPS, so the list index and the FPS
			// value run in opposite directions.
			for(int n = ScanSetupCtrl.maxHandscanFPS; n >= 1; n--) {
				comboBoxHandScanFPS.Properties.Items.Add(n);
			}

			// Order defines Scanning_HandScan_Finalize_Post_Smoothing: 0 none, 1 standard, 2 less.
			comboBoxHandheldSmoothing.Properties.Items.Clear();
			comboBoxHandheldSmoothing.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_Smoothing_None);
			comboBoxHandheldSmoothing.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_Smoothing_Standard);
			comboBoxHandheldSmoothing.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_Smoothing_Less);

			// Point cloud is index 0, the value that keeps the detail and smoothing combos enabled
			// in comboBoxHandScanResultFormat_SelectedIndexChanged.
			comboBoxHandScanResultFormat.Properties.Items.Clear();
			comboBoxHandScanResultFormat.Properties.Items.Add(Common.Resources.Messages.UI_Handheld_Result_PointCloud);

			// Stored FPS 0 means "max" (index 0); otherwise index = 11 - fps, e.g. 10 FPS is index
			// 1 and 1 FPS is index 10.
			if(PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_FPS == 0)
				comboBoxHandScanFPS.SelectedIndex = 0;
			else
				comboBoxHandScanFPS.SelectedIndex = ScanSetupCtrl.maxHandscanFPS + 1 - PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_FPS;

			// These bindings are added after the items exist so the stored index lands on a real
			// entry; each combo's SelectedIndexChanged handler also writes the same setting
			// explicitly.
			comboBoxHandheldDetail.DataBindings.Add("SelectedIndex", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_Detail_Level_Index");
			comboBoxHandheldDebugFormat.DataBindings.Add("SelectedIndex", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_DebugFormat_Index");
			comboBoxHandheldSmoothing.DataBindings.Add("SelectedIndex", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_Finalize_Post_Smoothing");
			comboBoxHandScanResultFormat.DataBindings.Add("SelectedIndex", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_ScanResult_Format");
			checkEnableDebugMode.DataBindings.Add("Checked", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_EnableDebugMode");
			checkCaptureOnlyMode.DataBindings.Add("Checked", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_CaptureOnlyMode");
			checkFineAlignment.DataBindings.Add("Checked", PluggableScannerBase.Properties.Settings.Default, "Scanning_HandScan_FineAlignment");

			// Help tips for the handheld controls; the FPS combo's tip is set later in
			// updateScanOptions because its text depends on firmware.
			CommonUI.UIUtility.SetSuperTip(this.radioGroupScanMode, CommonUI.Properties.Resources.Handheld_SwitchMode_Title, CommonUI.Properties.Resources.Handheld_SwitchMode_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxHandheldDetail, CommonUI.Properties.Resources.Handheld_Detail_Title, CommonUI.Properties.Resources.Handheld_Detail_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxHandheldPreset, CommonUI.Properties.Resources.Handheld_AlignmentType_Title, CommonUI.Properties.Resources.Handheld_AlignmentType_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxHandheldDebugFormat, CommonUI.Properties.Resources.Handheld_DebugFormat_Title, CommonUI.Properties.Resources.Handheld_DebugFormat_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkEnableDebugMode, CommonUI.Properties.Resources.Handheld_DebugMode_Enable_Title, CommonUI.Properties.Resources.Handheld_DebugMode_Enable_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkCaptureOnlyMode, CommonUI.Properties.Resources.Handheld_CaptureOnlyMode_Title, CommonUI.Properties.Resources.Handheld_CaptureOnlyMode_Text);
			CommonUI.UIUtility.SetSuperTip(this.checkFineAlignment, CommonUI.Properties.Resources.Handheld_FineAlignment_Title, CommonUI.Properties.Resources.Handheld_FineAlignment_Text);
			CommonUI.UIUtility.SetSuperTip(this.handheldRemovePreviousScansButton, CommonUI.Properties.Resources.Handheld_RemoveScan_Title, CommonUI.Properties.Resources.Handheld_RemoveScan_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxHandheldSmoothing, CommonUI.Properties.Resources.HandScan_Post_Smoothing_Tooltip_Title, CommonUI.Properties.Resources.HandScan_Post_Smoothing_Tooltip_Text);
			CommonUI.UIUtility.SetSuperTip(this.comboBoxHandScanResultFormat, CommonUI.Properties.Resources.HandScan_ResultFormat_Tooltip_Title, CommonUI.Properties.Resources.HandScan_ResultFormat_Tooltip_Text);

			// Both handheld groups start hidden; updateScanOptions shows them only when handheld
			// scanning is supported and enabled.
			this.groupControlHandheldPostProcessingOptions.Visible = false;
			this.groupControlHandheldOption.Visible = false;

			// Disable the Wide Phase
			checkEditWidePhase.ResetSuperTip();
			// Hidden and forced unchecked at startup regardless of the stored wide phase setting.
			checkEditWidePhase.Hide();
			checkEditWidePhase.Checked = false;

			// Init Rotary Registered Merge setting.
			comboBoxEditMergeAfterRotaryScan.SelectedIndex = LORBELIX.Properties.Settings.Default.Scanning_Rotary_MergeAfterRotaryScan;

			// This handler only refreshes rotary status on rotary calibration;
			// EngineHandler_CalibrationUpdate, subscribed below, refreshes the whole panel on
			// every calibration event.
			Common.EngineHandler.CalibrationUpdate += this.EngineHandlerOnCalibrationUpdate;
			// Runs only after the generate list is filled, because updateCleanUp and
			// updateGenerateType index meshTypeLookup by the combo's selection.
			updateUI();
			tipEnforcer = new ToolTipEnforcer(this, toolTipController);

			// Register events on the common engine handler,
			// so the UI doesn't need to know which setting it is.
			Common.EngineHandler.ScannerConnectionChanged += EngineHandler_ScannerStatusChanged;
			// A setting change only affects the indicator icons, so a full updateUI is not run.
			Common.EngineHandler.ScannerSettingChanged += EngineHandler_ScannerSettingChanged;
			// Second subscription to the same event; this one re-reads the hand-scan setting and
			// refreshes the whole panel.
			Common.EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;
			// Hand Scan Mode trigger Handler
			Common.EngineHandler.HandScanStarted += EngineHandler_OnHandScanStarted;
			Common.EngineHandler.HandScanEnd += EngineHandler_OnHandScanEnd;
			Common.EngineHandler.HandScanPause += EngineHandler_OnHandScanPause;
			Common.EngineHandler.HandScanResume += EngineHandler_OnHandScanResume;
			Common.EngineHandler.HandScanRemoved += EngineHandler_OnHandScanRemoved;
			Common.EngineHandler.HandScanZDepthSetEvent += EngineHandler_OnHandScanZDepthSetEvent;
			Common.EngineHandler.UI_D3DControlResized += EngineHandler_OnUI_D3DControlResized; // To update the distance bar UI
			Common.EngineHandler.HandScanRemovePreviewEvent += EngineHandler_HandScanRemovePreviewEvent;
			// External trigger events start a scan with the current settings directly, bypassing
			// the scan button.
			Common.EngineHandler.TriggerScanStart += Engine.ScanWithSettingsInvoke;
		}

		/// <summary>
		/// Re-reads the mode before updateUI so the refresh uses the current fixed or handheld
		/// layout.
		/// </summary>
		private void EngineHandler_CalibrationUpdate(Common.EngineHandler.CalibrationEventState state, string scannerID) {
			handScanEnabled = PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan;
			updateUI();
		}

		/// <summary>
		/// The depth range is kept so the distance bar can be redrawn with the same values after
		/// the 3D view is resized.
		/// </summary>
		private void EngineHandler_OnHandScanZDepthSetEvent(float zNear, float zFar) {
			// Both values start at 0 and keep the last range from the engine until the next depth
			// event.
			currentScanZNear = zNear;
			currentScanZFar = zFar;
			REG_SetHandheldDistanceBarParams(currentScanZNear, currentScanZFar);
		}

		/// <summary>
		/// The 3D view resize redraws the distance bar with the last stored range, 0 to 0 if no
		/// depth event has arrived yet.
		/// </summary>
		private void EngineHandler_OnUI_D3DControlResized() {
			REG_SetHandheldDistanceBarParams(currentScanZNear, currentScanZFar);
		}

		/// <summary>
		/// A connection change can alter the scanner count and capabilities, so the mode is re-read
		/// and the whole panel recomputed.
		/// </summary>
		private void EngineHandler_ScannerStatusChanged(string scannerID) {
			handScanEnabled = PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan;
			updateUI();
		}

		private void EngineHandler_ScannerSettingChanged(string scannerID) {
			updateScanIcons();
		}

		/// <summary>
		/// Reacts only to CALIBRATION_ROTARY_COMPLETE; every other state is ignored here.
		/// </summary>
		private void EngineHandlerOnCalibrationUpdate(Common.EngineHandler.CalibrationEventState state, string _scannerID) {
			if(state == Common.EngineHandler.CalibrationEventState.CALIBRATION_ROTARY_COMPLETE) {
				updateRotaryStatus();
			}
		}

		/// <summary>
		/// Listens to the application settings' PropertyChanged; only the marker setting and the
		/// projected colour trigger a reaction.
		/// </summary>
		void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if(e.PropertyName == "Scanning_Markers_Enabled") {
				// Alignment index 2 is marker alignment; it follows the marker setting, and
				// turning markers off falls back to index 0 only when markers were selected.
				if(LORBELIX.Properties.Settings.Default.Scanning_Markers_Enabled) comboBoxAlignmentType.SelectedIndex = 2;
				else if(comboBoxAlignmentType.SelectedIndex == 2) comboBoxAlignmentType.SelectedIndex = 0;
			} else if(e.PropertyName == "Scanning_Texture_ProjectedColour") {
				updateTexturePanel();
			}
		}

		/// <summary>
		/// Native export of the 3D viewer DLL using the C calling convention; it receives the near
		/// and far depth of the handheld distance bar as floats.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", EntryPoint = "REG_SetHandheldDistanceBarParams", CallingConvention = CallingConvention.Cdecl)]
		private static extern void REG_SetHandheldDistanceBarParams(float depthMin, float depthMax);

		/// <summary>
		/// Full recompute of visibility and enablement. updateScanOptions can reset handScanEnabled
		/// when several scanners are connected, and the density bar lines after it read the value
		/// as it stands after that reset.
		/// </summary>
		internal void updateUI() {
			// Engine events can arrive off the UI thread, so the whole refresh is marshalled onto
			// it before touching any control.
			if(Common.EngineHandler.InvokeRequired) {
				Common.EngineHandler.Invoke(new Action(updateUI));
				return;
			}

			// Generate type runs first, then rotary, clean-up, texture, scan options and handheld
			// options; each reads the combo selections and handScanEnabled at that point.
			updateGenerateType();
			updateRotaryStatus();
			updateCleanUp();
			updateTexturePanel();
			updateScanOptions();
			updateHandheldOptionUI();

			// The density track bar is hidden and disabled together in handheld mode.
			trackBarControlMeshDensity.Enabled = !handScanEnabled;
			trackBarControlMeshDensity.Visible = !handScanEnabled;
			if(handScanEnabled) {
				// The density track bar shows its value as a tooltip; it is cleared while hidden
				// in handheld mode.
				trackBarControlMeshDensity.ToolTip = ""; // disable tooltip when disabled
			}
		}

		/// <summary>
		/// The debug format label and combo are shown only while debug mode is checked.
		/// </summary>
		private void updateHandheldOptionUI() {
			labelDebugFormat.Visible = checkEnableDebugMode.Checked;
			comboBoxHandheldDebugFormat.Visible = checkEnableDebugMode.Checked;
		}

		/// <summary>
		/// Toggles the seven option groups together; groupControlScanning with the scan button, the
		/// handheld buttons and the cut plane group are not touched and must be handled by the
		/// caller.
		/// </summary>
		internal void EnableUI(bool enable) {
			this.groupControlMeshing.Enabled = enable;
			this.groupControlTexture.Enabled = enable;
			this.groupControlRotary.Enabled = enable;
			this.groupControlScanOptions.Enabled = enable;
			this.groupControlHandheldPostProcessingOptions.Enabled = enable;
			this.groupControlHandheldOption.Enabled = enable;
			this.groupControlSwitchScanningMode.Enabled = enable;
		}

		/// <summary>
		/// Clear action for the rotary indicator: resets calibration, redraws the panel and
		/// indicators, then reports success.
		/// </summary>
		void ClearRotary(object sender, EventArgs e) {
			ScannerManager.ResetRotaryCalibration();
			updateUI();
			Common.Report.Success(CommonUI.Properties.Resources.Rotary_Calibration_Deleted);
		}
		/// <summary>
		/// Clear action for the preset alignment indicator in updateScanIcons; after updateUI that
		/// indicator no longer appears.
		/// </summary>
		void ClearPreset(object sender, EventArgs e) {
			ScannerManager.DeletePresetAlignment();
			updateUI();
			Common.Report.Success(CommonUI.Properties.Resources.Preset_AlignmentCleared);
		}
		/// <summary>
		/// Clear action for the cut plane indicator; ResetPresetCutPlane runs before the refresh so
		/// HasCutPlane is re-evaluated.
		/// </summary>
		void ClearCutPlanes(object sender, EventArgs e) {
			ScannerManager.ResetPresetCutPlane();
			updateUI();
			Common.Report.Success(Common.Resources.Messages.AllCutPlanesCleared);
		}
		/// <summary>
		/// Clear action for the marker exposure indicator, following the same reset, refresh and
		/// report order.
		/// </summary>
		void ClearMarkerExposure(object sender, EventArgs e) {
			ScannerManager.ResetMarkerExposure();
			updateUI();
			Common.Report.Success(CommonUI.Properties.Resources.Marker_Exposure_Cleared);
		}

		/// <summary>
		/// Only the first scanner is checked; with no scanner no indicator is shown. The calibrated
		/// indicator carries the ClearRotary action, while the uncalibrated one has none.
		/// </summary>
		void updateRotaryIcon() {
			groupControlRotary.ClearIndicators();
			Scanner scanner = PluggableScannerBase.ScannerManager.GetFirstScanner();
			if(scanner != null) {
				if(!scanner.IsRotaryCalibrated()) {
					groupControlRotary.AddIndicator(LORBELIX.Properties.Resources._16x16_status_INVALID, Common.Resources.Messages.UI_Rotary, Common.Resources.Messages.UI_RotaryNotCalibrated, null, null);
				} else {
					groupControlRotary.AddIndicator(LORBELIX.Properties.Resources._16x16_status_OK, Common.Resources.Messages.UI_Rotary, Common.Resources.Messages.UI_RotaryCalibrated, this.ClearRotary, null);
				}
			}
		}

		/// <summary>
		/// Indicators are cleared first and then rebuilt, so calling this repeatedly never
		/// duplicates icons.
		/// </summary>
		void updateScanIcons() {
			groupControlScanning.ClearIndicators();
			// Preset alignment, cut plane and marker exposure indicators are shown only in fixed
			// scanning mode; each offers a clear action.
			if(PluggableScannerBase.ScannerManager.HasPresetAlignment() && !handScanEnabled) {
				groupControlScanning.AddIndicator(LORBELIX.Properties.Resources._16x16_set_reference, CommonUI.Properties.Resources.Preset_Alignment, CommonUI.Properties.Resources.Preset_Alignment_Text, this.ClearPreset, CommonUI.Properties.Resources.Clear_Preset_Alignment);
			}
			if(PluggableScannerBase.ScannerManager.HasCutPlane() && !handScanEnabled) {
				groupControlScanning.AddIndicator(LORBELIX.Properties.Resources._16x16_tool_cutplane, CommonUI.Properties.Resources.Cut_Plane, CommonUI.Properties.Resources.Cut_Plane_Text, this.ClearCutPlanes, CommonUI.Properties.Resources.Preset_ResetCutPlanes);
			}
			if(ScannerManager.HasMarkerExposure() && !handScanEnabled) {
				groupControlScanning.AddIndicator(LORBELIX.Properties.Resources._16x16_tool_markers, CommonUI.Properties.Resources.Marker_Exposure, CommonUI.Properties.Resources.Marker_Exposure_Text, this.ClearMarkerExposure, CommonUI.Properties.Resources.Clear_Marker_Exposure);
			}
		}

		/// <summary>
		/// Texture capture counts as supported only if every scanner has CAPS_H3D_TEXTURE; an empty
		/// scanner list or handheld mode leaves it supported.
		/// </summary>
		void updateTexturePanel() { 
			bool isSupported = true;
			// For handheld we always set it to supported
			if(!handScanEnabled) {
				foreach(var scanner in PluggableScannerBase.ScannerManager.scannerList) {
					if(!scanner.caps.HasFlag(Caps.CAPS_H3D_TEXTURE)) { checkEditEnableTexture.Checked = false; isSupported = false; break; }
				}
			}
			
			try {
				// Guards textureList and checkEditEnableTexture handlers so refilling the list and
				// setting its selection here does not write settings back or recurse.
				ignoreEvents = true;
				// An unsupported scanner hides the whole texture group and forces the capture
				// setting off.
				groupControlTexture.Visible = isSupported;
				if(!isSupported) PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_EnableTextureCapture = false;

				// The image collection is built once; its last image is a placeholder for the
				// custom colour and is swapped below when the stored colour is custom.
				if(projectorTextureColors == null) {
					projectorTextureColors = new ImageCollection();
					foreach(var item in projectorTextureColorLookup) {
						projectorTextureColors.AddImage(Common.Utility.GetGammaImage(new Size(16, 16), item.Item1), item.Item2);
					}
				}

				// The list is rebuilt from scratch on every call so the Custom item appears only
				// when needed.
				textureList.Properties.Items.Clear();
				textureList.Properties.SmallImages = projectorTextureColors;
				// Stays -1 when the stored colour equals neither fixed item, which selects the
				// custom path below.
				int selectedIndex = -1;

				// The last lookup entry (Custom) is skipped; only black and white become fixed
				// items. The grey level is 255 * factor, e.g. 1f gives ARGB of white
				// (255,255,255).
				for(int n = 0; n < projectorTextureColors.Images.Count - 1; n++) {
					ImageComboBoxItem item = new ImageComboBoxItem();
					item.ImageIndex = n;
					item.Description = projectorTextureColors.Images.Keys[n];
					// 0f gives 0 and black; 1f gives 255 and white. As ARGB integers with full
					// alpha these are -16777216 and -1, the values compared with
					// Scanning_Texture_ProjectedColour.
					int value = (int)(255 * projectorTextureColorLookup[n].Item1);
					item.Value = Color.FromArgb(value, value, value).ToArgb();
					textureList.Properties.Items.Add(item);
					if(item.Value is int && PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_ProjectedColour == (int)item.Value) selectedIndex = n;
				}

				// Check custom value:
				if(selectedIndex == -1) {
					// Remove the placeholder for Custom Colour:
					projectorTextureColors.Images.RemoveAt(projectorTextureColors.Images.Count - 1);

					// The custom swatch is drawn from the stored ARGB integer itself and keeps the
					// Custom name as its key.
					projectorTextureColors.AddImage(Common.Utility.GetRGBImage(new Size(16, 16), Color.FromArgb(PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_ProjectedColour)), Common.Resources.Messages.UI_Custom);
					ImageComboBoxItem item = new ImageComboBoxItem();
					item.ImageIndex = projectorTextureColors.Images.Count - 1;
					item.Description = projectorTextureColors.Images.Keys[item.ImageIndex];
					item.Value = PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_ProjectedColour;
					textureList.Properties.Items.Add(item);
					// Selects the custom item just appended, the last entry in the list.
					selectedIndex = textureList.Properties.Items.Count - 1;
				}

				textureList.SelectedIndex = selectedIndex;

				// All texture controls except the enable checkbox follow its checked state.
				var enabled = checkEditEnableTexture.Checked;
				foreach(Control ctrl in groupControlTexture.Controls) {
					if(ctrl != checkEditEnableTexture) ctrl.Enabled = enabled;
				}
			} finally {
				// Restored in finally, so an exception while building the list does not leave the
				// handlers blocked.
				ignoreEvents = false;
			}
		}

		/// <summary>
		/// With CAPTURE selected no mesh is produced, so clean-up does not apply.
		/// </summary>
		void updateCleanUp() {
			// Throws if nothing is selected; the selected index must map into meshTypeLookup.
			bool captureType = meshTypeLookup[comboBoxGenerate.SelectedIndex].Item1 == Engine.GenerateType.CAPTURE;
			comboBoxCleanUp.Enabled = !captureType && !handScanEnabled;
			// The label follows only the capture type, while the combo box is also disabled in
			// handheld mode.
			labelControlCleanUp.Enabled = !captureType;
		}
		/// <summary>
		/// The whole meshing group is hidden in handheld mode; alignment is disabled for
		/// capture-only generation.
		/// </summary>
		void updateGenerateType() {
			bool captureType = meshTypeLookup[comboBoxGenerate.SelectedIndex].Item1 == Engine.GenerateType.CAPTURE;
			this.groupControlMeshing.Visible = !handScanEnabled;
			comboBoxAlignmentType.Enabled = !captureType;
			labelControlAlignment.Enabled = !captureType;
		}

		/// <summary>
		/// Child controls follow the enable checkbox; the rotary icon is refreshed last.
		/// </summary>
		void updateRotaryStatus() {
			// The rotary group needs both a rotary licence and fixed scanning mode.
			groupControlRotary.Visible = Common.Licensing.AllowRotary && !handScanEnabled;
			bool enabled = checkEditEnableRotary.Checked;
			foreach(Control ctrl in groupControlRotary.Controls) {
				if(ctrl != checkEditEnableRotary) ctrl.Enabled = enabled;
			}
			updateRotaryIcon();
		}

		/// <summary>
		/// Recomputes scan options from capabilities, scanner count, mode and easy scan, then sets
		/// the scan button text and icons.
		/// </summary>
		void updateScanOptions() {
			// Stops radioGroupScanMode_SelectedIndexChanged from writing the hand-scan setting
			// while this method sets the radio group to match it.
			ignoreEvents = true;
			// liveScanSupported (lower case) follows AUTO_EXPOSURE and controls the HDR checkbox,
			// while LiveScanSupported (upper case) follows live-view support and controls the live
			// scan checkbox's visibility.
			bool liveScanSupported = true;
			bool AutoScanSupported = true;
			// Follows CAPS_DUAL_PHASE and controls the auto exposure button.
			bool AutoExposureSupported = true;
			bool HandScanSupported = false;
			bool LiveScanSupported = false;

			foreach(var scanner in ScannerManager.scannerList) {
				// A feature counts as supported only if every connected scanner has the flag;
				// handheld and live view need just one scanner that supports them.
				if(!scanner.caps.HasFlag(Caps.DYNAMIC_EXPOSURE)) AutoScanSupported = false;
				if(!scanner.caps.HasFlag(Caps.AUTO_EXPOSURE)) liveScanSupported = false;
				if(!scanner.caps.HasFlag(Caps.CAPS_DUAL_PHASE)) AutoExposureSupported = false;
				// Handheld and live view use any-of logic, so a single supporting scanner sets
				// them true.
				if(scanner.IsSupportHandheld()) HandScanSupported = true;
				if(scanner.IsSupportLiveView()) LiveScanSupported = true;
			}

			// Handheld needs exactly one scanner, so with two or more the mode switch is locked
			// and the setting forced back to fixed scanning.
			if(PluggableScannerBase.ScannerManager.scannerList.Count > 1) {
				// Turn off handheld scan if more than 1 scanner is connected.
				groupControlSwitchScanningMode.Enabled = false;

				// Writing the setting keeps it in step with the radio group forced to scanner mode
				// below.
				PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan = false;
				handScanEnabled = false;
				radioGroupScanMode.SelectedIndex = (int)ScanMode.SCAN_MODE_SCANNER;
			} else { // If user switch back to single scanner , Turn it back .
				groupControlSwitchScanningMode.Enabled = true;
			}

			if(!HandScanSupported) {
				// Handheld Scan not supported ,
				// user can't see option at all . 
				// Update : Force user on scanner mode .
				radioGroupScanMode.SelectedIndex = (int)ScanMode.SCAN_MODE_SCANNER;
				// Without handheld support the mode switch and both handheld groups are hidden.
				groupControlSwitchScanningMode.Visible = false;
				this.groupControlHandheldPostProcessingOptions.Visible = false;
				this.groupControlHandheldOption.Visible = false;
			} else {
				groupControlSwitchScanningMode.Visible = true;
				if(handScanEnabled) {
					// Disable stuff that wasnt work with handheld
					liveScanSupported = false;
					AutoScanSupported = false;
					AutoExposureSupported = false;
					this.groupControlHandheldPostProcessingOptions.Visible = true;
					this.groupControlHandheldOption.Visible = true;
					// Handheld mode hides live scan and HDR and turns off HDR, easy scan and auto
					// exposure support for this pass.
					checkEditLiveScan.Visible = false;
					checkEditHDR.Visible = false;
					radioGroupScanMode.SelectedIndex = (int)ScanMode.SCAN_MODE_HANDHELD;
				} else {
					this.groupControlHandheldPostProcessingOptions.Visible = false;
					this.groupControlHandheldOption.Visible = false;
					checkEditLiveScan.Visible = true;
					checkEditHDR.Visible = true;
					radioGroupScanMode.SelectedIndex = (int)ScanMode.SCAN_MODE_SCANNER;
				}

				// Check if scanner firmware supports the handheld FPS setting
				foreach(var scanner in ScannerManager.scannerList) {
					// Each scanner's firmware is compared with 4.0.6. At or above it the FPS combo
					// is enabled with normal help; below it, it is disabled with the explanatory
					// help text.
					if(scanner.IsFirmwareSameOrAbove("4.0.6")) {
						comboBoxHandScanFPS.Enabled = true;
						CommonUI.UIUtility.SetSuperTip(this.comboBoxHandScanFPS, CommonUI.Properties.Resources.Handheld_FPS_Title, CommonUI.Properties.Resources.Handheld_FPS_Text);
					} else {
						comboBoxHandScanFPS.Enabled = false;
						CommonUI.UIUtility.SetSuperTip(this.comboBoxHandScanFPS, CommonUI.Properties.Resources.Handheld_FPS_Title, CommonUI.Properties.Resources.Handheld_FPS_Disabled_Text);
					}
				}
			}

			var easy = LORBELIX.Properties.Settings.Default.Scanning_EasyScan_Enabled;
			// On switching easy scan on, the current HDR choice is saved; on switching it off, HDR
			// is restored from that saved value.
			if(easyScanStoredEnable != easy) {
				if(easy) {
					// Saves HDR into the application setting reserved for the easy-scan reset.
					LORBELIX.Properties.Settings.Default._Scanning_EasyScan_ResetHDREnabled = PluggableScannerBase.Properties.Settings.Default.Scanning_HDR_Enabled;
				} else {
					PluggableScannerBase.Properties.Settings.Default.Scanning_HDR_Enabled = LORBELIX.Properties.Settings.Default._Scanning_EasyScan_ResetHDREnabled;
				}
			}
			easyScanStoredEnable = easy;

			// Easy scan needs DYNAMIC_EXPOSURE on every scanner.
			if(!AutoScanSupported) checkEditEnableAutoScan.Enabled = false; else checkEditEnableAutoScan.Enabled = true;
			// While easy scan is on, HDR and auto exposure stay disabled even on scanners that
			// support them.
			if(!liveScanSupported) checkEditHDR.Enabled = false; else checkEditHDR.Enabled = !easy;
			// The auto exposure button needs CAPS_DUAL_PHASE on every scanner and easy scan off.
			if(!AutoExposureSupported) autoExposureButton.Enabled = false; else autoExposureButton.Enabled = !easy;

			checkEditLiveScan.Visible = LiveScanSupported;
			// Any active live, external-trigger or handheld scan turns the scan button into a stop
			// button.
			if(LiveScanManager.isActive || ExternalTriggerScanManager.isActive || HandScanManager.isActive) {
				// The label comes from the message resources in upper case, e.g. a "Stop" resource
				// shows as "STOP".
				scanButtonCtrl1.Text = Common.Resources.Messages.UI_Stop.ToUpper();
			} else {
				scanButtonCtrl1.Text = easy ? Common.Resources.Messages.UI_EasyScan.ToUpper() : Common.Resources.Messages.UI_Scan.ToUpper();
			}
			// Icons are refreshed last so they use handScanEnabled after any forced reset above.
			updateScanIcons();
			// Reset at the end without try/finally, so handlers called from inside this method
			// stay blocked until it returns.
			ignoreEvents = false;
		}

		/// <summary>
		/// Counts enabled scanners whose plugin ID contains "G3Plugin"; external trigger scanning
		/// requires at least one.
		/// </summary>
		private int GetG3ScannerCount() {
			// Matching is a case-sensitive substring test on pluginID, so any enabled scanner
			// whose ID contains "G3Plugin" is counted.
			int g3Count = 0;
			List<Scanner> scanners = ScannerManager.enabledScannerList;
			for(int s = 0; s < scanners.Count; s++) {
				string scanName = scanners[s].pluginID;
				if(scanName.Contains("G3Plugin")) {
					g3Count++;
				}
			}
			return g3Count;
		}

		/// <summary>
		/// Checks all connected scanners, not only enabled ones.
		/// </summary>
		private bool isG2ScannerConnected() {
			// Returns at the first match, so one connected "G2Plugin" scanner is enough to block
			// live scan.
			List<Scanner> scanners = ScannerManager.scannerList;
			for(int s = 0; s < scanners.Count; s++) {
				if(scanners[s].pluginID.Contains("G2Plugin")) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Each mode toggles: a second click while its manager is active stops it instead.
		/// </summary>
		private void scanButtonCtrl1_Click(object sender, EventArgs e) {
			// Priority order when several modes are set: live scan, then external trigger, then
			// handheld, then a single scan.
			if(checkEditLiveScan.Checked) {
				// user can't perform live scan on G2
				if(isG2ScannerConnected()) {
					CommonUI.LORBELIXMsg.ShowOK(Common.Resources.Errors.ScannerNotSupportLiveScan);
				} else {
					// LiveScanManager.Start raises Started, which reruns updateScanOptions and
					// changes the button text to STOP.
					if(LiveScanManager.isActive) StopLiveScanner();
					else LiveScanManager.Start();
				}
			} else if(PluggableScannerBase.Properties.Settings.Default.Scanning_ExternalTriggerEnabled) {
				if(GetG3ScannerCount() < 1) {
					// This message is a literal string, not a resource.
					CommonUI.LORBELIXMsg.ShowOK("No scanner supports external trigger");
				} else {
					if(ExternalTriggerScanManager.isActive) {
						StopExternalTriggerScanner();
					} else {
						// The panel stays disabled for the whole external trigger session and is
						// re-enabled in StopExternalTriggerScanner.
						EnableUI(false);
						// Started from the button click; the TriggerScanStart subscription in the
						// constructor then runs a scan per trigger.
						ExternalTriggerScanManager.Start();
					}
				}
			} else if(PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan) {
				if(HandScanManager.isActive) {
					// Ending goes through the engine event, so OnHandScanEnd runs on the UI thread
					// via EngineHandler_OnHandScanEnd.
					Common.EngineHandler.CallHandScanEnd();
				} else {
					// Starting a hand scan raises both start and resume, so capture begins
					// unpaused.
					Common.EngineHandler.CallHandScanStarted();
					Common.EngineHandler.CallHandScanResume();
				}
			} else {
				// Single fixed scan with the current settings when no continuous mode is set.
				Engine.ScanWithSettings();
			}
		}

		/// <summary>
		/// The list of scanners that failed to stop is discarded.
		/// </summary>
		void StopLiveScanner() {
			List<string> failed;
			LiveScanManager.Stop(out failed);
		}
		/// <summary>
		/// Re-enables the panel even if some scanners failed to stop.
		/// </summary>
		void StopExternalTriggerScanner() {
			List<string> failed;
			ExternalTriggerScanManager.Stop(out failed);
			EnableUI(true);
		}

		/// <summary>
		/// Re-entry guard for the alignment handler; the index changes it makes itself fire the
		/// same event again.
		/// </summary>
		bool ignoreAlignmentType = false;
		/// <summary>
		/// ignoreAlignmentType blocks re-entry from the index changes this handler makes itself,
		/// and from Default_PropertyChanged reacting to the marker setting it writes.
		/// </summary>
		private void comboBoxAlignmentType_SelectedIndexChanged(object sender, EventArgs e) {
			// Nested calls made while the guard is set return at once.
			if(ignoreAlignmentType) return;
			try {
				ignoreAlignmentType = true;
				// Marker alignment without a marker licence is reported and reverted to index 0.
				if(comboBoxAlignmentType.SelectedIndex == 2 && !Common.Licensing.AllowMarkers) {
					// The early return still runs the finally block, which saves index 0 as the
					// alignment type.
					Common.Report.Error(LORBELIX.Properties.Resources.LicenseRestrictionMessage);
					comboBoxAlignmentType.SelectedIndex = 0;
					return;
				}
				updateUI();
			} finally {
				// The finally block always runs, so the reverted or chosen index is saved and
				// index 2 keeps the marker setting in step; the index is then reapplied in case
				// saving changed it.
				var prev = comboBoxAlignmentType.SelectedIndex;
				// Example: choosing index 2 with a marker licence saves 2 and sets markers on; the
				// resulting PropertyChanged sets index 2 again, which the guard ignores.
				LORBELIX.Properties.Settings.Default.Scanning_AutoAlignmentType = comboBoxAlignmentType.SelectedIndex;
				LORBELIX.Properties.Settings.Default.Scanning_Markers_Enabled = (LORBELIX.Properties.Settings.Default.Scanning_AutoAlignmentType == 2);
				// Saved at once rather than at application exit.
				LORBELIX.Properties.ApplicationSettings.Save();
				comboBoxAlignmentType.SelectedIndex = prev;
				ignoreAlignmentType = false;
			}
		}

		/// <summary>
		/// Re-entry guard for the generate handler while it restores the selection.
		/// </summary>
		bool ignoreGenerateType = false;
		private void comboBoxGenerate_SelectedIndexChanged(object sender, EventArgs e) {
			if(ignoreGenerateType) return;
			// The chosen index is restored after updateUI and the project update, in case either
			// changed the selection.
			var prev = comboBoxGenerate.SelectedIndex;
			try {
				ignoreGenerateType = true;
				updateUI();
				// The engine is told the project changed so other views can react to the new
				// generate type.
				Common.EngineHandler.CallProjectUpdate();
			} finally { 
				comboBoxGenerate.SelectedIndex = prev;
				ignoreGenerateType = false;
			}
		}

		/// <summary>
		/// Needs a selection: an index of -1 would fall outside cleanupLookup.
		/// </summary>
		private void comboBoxCleanUp_SelectedIndexChanged(object sender, EventArgs e) {
			var type = this.cleanupLookup[comboBoxCleanUp.SelectedIndex];
			Engine.SetCleanUpType((int)type.Item1);
		}

		/// <summary>
		/// Example of the label value: 7 scans gives 360 / 7 with the "G" format, shown as
		/// 51.42857.
		/// </summary>
		private void comboBoxEdit360NumScans_EditValueChanged(object sender, EventArgs e) {
			// Degrees per step is 360 / scan count, e.g. 8 scans gives 45. Only a positive parsed
			// count is saved.
			rotation360Label.Text = string.Format(Common.Resources.Messages.Rotary_DegreesPerScan, (360.0f / int.Parse(comboBoxEdit360NumScans.Text)).ToString("G"));
			int numscans = 0;
			// TryParse rejects non-numbers and the positive check rejects 0, so neither can
			// overwrite the stored count.
			if(int.TryParse(comboBoxEdit360NumScans.Text, out numscans) && numscans > 0) LORBELIX.Properties.Settings.Default.Scanning_Rotary_NumScans = numscans;
		}

		/// <summary>
		/// Setting Checked to false inside this handler raises it again; that nested call takes the
		/// unchecked path and only refreshes the UI.
		/// </summary>
		private void checkEdit360Scan_CheckedChanged(object sender, EventArgs e) {
			try { 
				// Enabling rotary requires a connected rotary table; without one the checkbox is
				// unchecked again.
				if(checkEditEnableRotary.Checked) {
					// We should test the serial interface first then
					if(!Common.PluginManagerRotary.IsConnected()) {
						Common.Report.Error(Common.Resources.Errors.RotaryConnectionFailed);
						// Unchecking through the binding also writes false to
						// Scanning_Rotary_Enabled.
						checkEditEnableRotary.Checked = false;
						return;
					}

					// Only the first scanner is calibrated here.
					Scanner scanner = ScannerManager.GetFirstScanner();
					if(scanner == null) return;
					// With no scanner or an already calibrated one, rotary stays enabled without
					// asking for calibration; calibration uses only the first scanner.
					if(scanner.IsRotaryCalibrated()) return;

					// We should ask the user to do a calibration
					if(!UI.CalibrateRotary()) checkEditEnableRotary.Checked = false;

					// There is a basic assumption. it only works when there is one scanner
				}
			} finally {
				// Runs on every exit path, including the early returns above.
				updateUI();
			}
		}

		/// <summary>
		/// The scan tree allows multi-select with no selection flags while this panel is active.
		/// </summary>
		internal override void OnEnterState(Type previousType) {
			LORBELIX.Properties.Settings.Default._ScanTreeAllowMultiSelect = true;
			LORBELIX.Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;

			updateUI();
			// The first live view is shown and a project update raised each time the panel is
			// entered.
			UI.ShowFirstLiveView();
			Common.EngineHandler.CallProjectUpdate();

			// Hand scanning is made available on supporting scanners only while this panel is the
			// active state, and withdrawn in OnLeaveState.
			foreach(var scanner in ScannerManager.scannerList) {
				// EnableFPS holds handheld support; scanners without it are left unchanged.
				bool EnableFPS = scanner.IsSupportHandheld();
				if(EnableFPS) {
					scanner.SetHandScanAvailable(true);
				}
			}
		}

		/// <summary>
		/// Always stops live scan first; the return value says whether the state change may
		/// proceed.
		/// </summary>
		internal override bool OnLeaveState(Type nextType) {
			StopLiveScanner();
			foreach(var scanner in ScannerManager.scannerList) {
				bool EnableFPS = scanner.IsSupportHandheld();
				if(EnableFPS) {
					scanner.SetHandScanAvailable(false);
				}
			}
			// Moving on to post-processing skips the unsaved-project check; any other state asks
			// first.
			if(nextType == typeof(PostProcessCtrl)) return true;
			// Leaving to any other state asks the user about unsaved changes and returns their
			// answer.
			return UI.CheckProjectModified();
		}

		/// <summary>
		/// The rotary status and icon are refreshed whatever the calibration outcome.
		/// </summary>
		private void simpleButtonCalibrateRotary_Click(object sender, EventArgs e) {
			UI.CalibrateRotary();
			updateRotaryStatus();
		}

		/// <summary>
		/// Ignored while updateTexturePanel rebuilds the list, which otherwise would save the
		/// colour and recurse.
		/// </summary>
		private void textureList_SelectedIndexChanged(object sender, EventArgs e) {
			if(ignoreEvents) return;
			var ctrl = sender as ImageComboBoxEdit;
			if(ctrl == null) return;
			// Only integer values are colour choices; the setting is saved at once and the list
			// rebuilt so a custom colour gets its swatch.
			if(ctrl.EditValue is int) {
				PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_ProjectedColour = (int)ctrl.EditValue;
				(PluggableScannerBase.Properties.Settings.Default as SettingsBase).Save();
				// The rebuild runs after saving, so the new colour decides between a fixed item
				// and the Custom entry.
				updateTexturePanel();
			}
		}

		/// <summary>
		/// Ignored while updateTexturePanel forces the checkbox, which avoids writing the setting
		/// and broadcasting from inside a rebuild.
		/// </summary>
		private void checkEditEnableTexture_CheckedChanged(object sender, EventArgs e) {
			if(ignoreEvents) return;
			PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_EnableTextureCapture = checkEditEnableTexture.Checked;
			updateTexturePanel();
			// Texture capture changes are broadcast as a calibration state change so other panels
			// refresh.
			Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.CALIBRATION_STATE_CHANGED);
		}

		/// <summary>
		/// The engine reports through dualPhase whether dual phase is needed after choosing the
		/// exposure.
		/// </summary>
		private void autoExposureButton_Click(object sender, EventArgs e) {
			bool dualPhase = false;
			// Auto exposure also reports whether dual phase is needed, and the HDR checkbox is set
			// to match.
			Engine.AutoSetExposure(out dualPhase);
			// Checking HDR here writes Scanning_HDR_Enabled through the EditValue binding.
			checkEditHDR.Checked = dualPhase;
		}

		/// <summary>
		/// Both calls raise engine events, so pausing and removal run through the marshalled
		/// handlers in that order.
		/// </summary>
		private void handheldRemoveButton_Click(object sender, EventArgs e) {
			// Scanning is paused before removing previous scans.
			Common.EngineHandler.CallHandScanPause();
			Common.EngineHandler.CallHandScanRemoved();
		}

		/// <summary>
		/// The pause state comes from HandScanManager, not from the button text.
		/// </summary>
		private void handheldPauseButton_Click(object sender, EventArgs e) {
			if(HandScanManager.IsPaused()) {
				Common.EngineHandler.CallHandScanResume();
			} else {
				Common.EngineHandler.CallHandScanPause();
			}
		}

		/// <summary>
		/// Easy scan changes the scan button text and the HDR and auto exposure states.
		/// </summary>
		private void checkEditEnableAutoScan_CheckedChanged(object sender, EventArgs e) {
			updateScanOptions();
		}

		/// <summary>
		/// Writes the setting directly as well as through the binding added in the constructor.
		/// </summary>
		private void trackBarControlMeshDensity_ValueChanged(object sender, EventArgs e) {
			var v = trackBarControlMeshDensity.Value;
			PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan = v;
			// The track bar value is a percentage from 5 to 100.
			trackBarControlMeshDensity.ToolTip = v.ToString() + "%";
		}

		/// <summary>
		/// Checking the box does not start anything; the scan button starts live scan.
		/// </summary>
		private void checkEditLiveScan_CheckedChanged(object sender, EventArgs e) {
			// Unchecking live scan stops a running live scan at once.
			if(!checkEditLiveScan.Checked) StopLiveScanner();
		}

		/// <summary>
		/// Only unchecking acts: it stops external trigger scanning and re-enables the panel.
		/// </summary>
		private void checkEditExternalTrigger_CheckedChanged(object sender, EventArgs e) {
			if(checkEditExternalTrigger.Checked) return;
			StopExternalTriggerScanner();
		}

		/// <summary>
		/// Job for the motion-wait progress; each motion start replaces it with a new one.
		/// </summary>
		Common.GenericJob activeJob;

		/// <summary>
		/// Runs on each MotionStarted event from LiveScanManager.
		/// </summary>
		private void activeMotionStarted() {
			// Polls every 100 ms until the motion timer stops or the user aborts. Progress is 1.5
			// x the wait time, capped at the maximum, e.g. wait 4 with max 5 gives min(6, 5) = 5.
			activeJob = new Common.GenericJob(() => {
				while(LiveScanManager.IsMotionTimerRunning && !Common.UIHook.abort) {
					var val = Math.Min((int)(LiveScanManager.MotionWaitTime * 1.5), (int)LiveScanManager.MaxMotionWaitTime);
					Engine.processingProgress.setProgressValue(val);
					System.Threading.Thread.Sleep(100);
				}
			});
			
			// Limits and style are set before perform so the dialog opens already configured.
			Engine.processingProgress.pauseUI = false;
			Engine.processingProgress.setProgressLimits(0, (int)LiveScanManager.MaxMotionWaitTime);
			Engine.processingProgress.setProgressStyle(ProgressBarStyle.Marquee);

			Engine.processingProgress.perform(activeJob, CommonUI.Properties.Resources.Live_Scan, LORBELIX.Properties.Resources.Live_Scan_Text);
		}

		private void comboBoxEditMergeAfterRotaryScan_SelectedIndexChanged(object sender, EventArgs e) {
			LORBELIX.Properties.Settings.Default.Scanning_Rotary_MergeAfterRotaryScan = comboBoxEditMergeAfterRotaryScan.SelectedIndex;
		}

		/// <summary>
		/// Last depth range from the engine, reused when the 3D view is resized.
		/// </summary>
		float currentScanZNear = 0;
		float currentScanZFar = 0;

		/// <summary>
		/// Render mode in effect before the hand scan, restored in OnHandScanRemovePreviewEvent.
		/// </summary>
		D3DControl.RenderMode prevRenderMode;

		/// <summary>
		/// Runs on the UI thread through EngineHandler_OnHandScanStarted.
		/// </summary>
		void OnHandScanStarted() {
			// The render mode is saved here and restored when the preview is removed.
			prevRenderMode = D3DControl.mPrimaryControl.GetRenderMode();
			D3DControl.mPrimaryControl.SetRenderMode(D3DControl.RenderMode.RENDER_SOLID);

			// The preview group is added first, then the loaded groups are saved, unloaded and
			// hidden so only the live preview mesh is drawn.
			ProjectManager.PROJ_AddGroup(Common.Properties.Settings.Default._HandheldPreviewGroupID);
			// Loaded groups are read after the preview group is added.
			List<string> loadedGroups = Project.getLoadedGroups();
			// Save the loaded groups.
			Project.saveGroups(loadedGroups);
			// Unload loaded groups
			Project.unloadGroups(loadedGroups);
			// Deselect all to avoid mess up.
			Project.deselectAll();
			// Hide the rest.
			D3DControl.mPrimaryControl.HideAllLoadedGroups(true);
			// Show preview mesh only
			D3DControl.mPrimaryControl.ShowHHPreviewMesh(true);

			// The panel stays disabled until the preview is removed, except the hand-scan buttons
			// and cut plane group shown here.
			HandScanManager.Start();
			// Disables the option groups only after HandScanManager.Start has run.
			EnableUI(false);
			this.groupControlHandheldCutplane.Visible = true;
			this.groupControlHandheldButtons.Enabled = true;
			this.groupControlHandheldButtons.Visible = true;
			// A new hand scan starts paused from the button's view; the first resume changes this
			// text to "Pause".
			handheldPauseButton.Text = "Start";
		}

		/// <summary>
		/// Invoke runs this same handler again on the UI thread and returns; the nested call does
		/// the work. The other hand-scan handlers follow the same pattern.
		/// </summary>
		void EngineHandler_OnHandScanStarted() {
			if(Common.EngineHandler.InvokeRequired) {
				Common.EngineHandler.Invoke(new Action(EngineHandler_OnHandScanStarted));
				return;
			}
			OnHandScanStarted();
		}
		#region HandScanStoppper 
		/// <summary>
		/// Stops the hand scanner inside a progress job, hides the handheld controls and leaves the
		/// panel disabled until the preview is removed.
		/// </summary>
		void OnHandScanEnd() {
			// Stays true unless HandScanManager.Stop reports failure inside the progress job.
			bool jobResult = true;
			Common.GenericJob job = new Common.GenericJob(() => {
				jobResult = HandScanManager.Stop();
			});

			// The progress dialog is opened on the UI thread whatever thread called this method.
			Common.EngineHandler.InvokeIfRequired(new Action(() => {
				Common.Utility.ProcessingProgress.perform(job, "Hand Scan", "Terminating Scanning");
			}));
			
			// The cut plane and pause/remove groups are hidden and disabled together.
			this.groupControlHandheldCutplane.Visible = false;
			this.groupControlHandheldCutplane.Enabled = false;
			this.groupControlHandheldButtons.Enabled = false;
			this.groupControlHandheldButtons.Visible = false;
			// reset cut plane button
			resetCutplaneUI();
			// On success the scan button and panel stay disabled until the preview removal event
			// re-enables them.
			scanButtonCtrl1.Enabled = false;
			// The post-processing group is enabled even while the rest of the panel stays
			// disabled.
			this.groupControlHandheldPostProcessingOptions.Enabled = true;

			// On a failed stop the UI is re-enabled here, since no preview removal may follow.
			if(!jobResult) {
				// The message text is a literal, not a resource.
				Common.Report.Error("Error occured on terminating Handheld Scan. Please check your device and you may be required to restart FlexScan.");
				EnableUI(true);
				scanButtonCtrl1.Enabled = true;
			}
		}
		/// <summary>
		/// Same marshalling pattern as EngineHandler_OnHandScanStarted.
		/// </summary>
		void EngineHandler_OnHandScanEnd() {
			if(Common.EngineHandler.InvokeRequired) {
				Common.EngineHandler.Invoke(new Action(EngineHandler_OnHandScanEnd));
				return;
			}
			OnHandScanEnd();
		}

		/// <summary>
		/// Reverses OnHandScanStarted: hides the preview, shows the loaded groups again, removes
		/// the preview group and restores the render mode.
		/// </summary>
		void OnHandScanRemovePreviewEvent() {
			// The steps run in reverse order of OnHandScanStarted, with the render mode restored
			// before the panel and scan button are re-enabled.
			D3DControl.mPrimaryControl.ShowHHPreviewMesh(false);
			D3DControl.mPrimaryControl.HideAllLoadedGroups(false);
			ProjectManager.PROJ_RemoveGroup(Common.Properties.Settings.Default._HandheldPreviewGroupID);
			D3DControl.mPrimaryControl.SetRenderMode(prevRenderMode);
			EnableUI(true);
			scanButtonCtrl1.Enabled = true;
		}
		/// <summary>
		/// Same marshalling pattern as the other hand-scan handlers.
		/// </summary>
		void EngineHandler_HandScanRemovePreviewEvent() {
			if(Common.EngineHandler.InvokeRequired) {
				Common.EngineHandler.Invoke(new Action(EngineHandler_HandScanRemovePreviewEvent));
				return;
			}
			OnHandScanRemovePreviewEvent();
		}
		#endregion
		#region PauseHandler
		/// <summary>
		/// true pauses and enables cut plane editing; false resumes and disables it.
		/// </summary>
		void OnHandScanPause(Boolean paused) {
			// Pausing runs in a progress job; cut planes can only be applied while paused.
			if(paused) {
				handheldPauseButton.Text = "Resume";
				Common.GenericJob job = new Common.GenericJob(() => {
					// Pause runs as a progress job with the pausing message, while Resume below is
					// called directly.
					HandScanManager.Pause();
				});
				Engine.processingProgress.perform(job, Common.Resources.Messages.UI_Handheld, Common.Resources.Messages.UI_Handheld_Pausing);
				groupControlHandheldCutplane.Enabled = true;
			} else {
				handheldPauseButton.Text = "Pause";
				HandScanManager.Resume();
				groupControlHandheldCutplane.Enabled = false;

			}
		}
		/// <summary>
		/// Pause event: marshalled, then handled with paused = true.
		/// </summary>
		void EngineHandler_OnHandScanPause() {
			if(Common.EngineHandler.InvokeRequired) {
				Common.EngineHandler.Invoke(new Action(EngineHandler_OnHandScanPause));
				return;
			}
			OnHandScanPause(true);
		}
		/// <summary>
		/// Resume event: marshalled, then handled with paused = false.
		/// </summary>
		void EngineHandler_OnHandScanResume() {
			if(Common.EngineHandler.InvokeRequired) {
				Common.EngineHandler.Invoke(new Action(EngineHandler_OnHandScanResume));
				return;
			}
			OnHandScanPause(false);
		}

		#endregion
		/// <summary>
		/// Removes previous hand scans inside a progress job and reports the message left in err if
		/// removal fails.
		/// </summary>
		internal void OnHandScanRemoved() {
			string err = "Cannot delete Scans";
			bool result = false;
			Common.GenericJob job = new Common.GenericJob(() => {

				// err keeps its default message unless RemovePreviousIFS replaces it.
				result = HandScanManager.RemovePreviousIFS(ref err);
			});
			// Set before perform so the progress dialog opens with the UI paused.
			Engine.processingProgress.pauseUI = true;
			// pauseUI is set before perform; the message shows the configured number of scans to
			// remove.
			Engine.processingProgress.perform(job, Common.Resources.Messages.HH_Removing_Title, String.Format(Common.Resources.Messages.HH_Removing, Common.Properties.Settings.Default.Scanning_HHAlign_RemoveScan_Count));
			// result stays false if the job does not assign it, so the default message is
			// reported.
			if(!result) {
				Common.Report.Error(err);
			}
		}
		/// <summary>
		/// Queued with BeginInvoke rather than Invoke, so the thread that raised the event does not
		/// wait for the removal job.
		/// </summary>
		void EngineHandler_OnHandScanRemoved() {
			if(Common.EngineHandler.InvokeRequired) {
				// Unlike the other hand-scan handlers this one is queued with BeginInvoke, so the
				// raiser does not wait for the removal job.
				Common.EngineHandler.BeginInvoke(new Action(EngineHandler_OnHandScanRemoved));
				return;
			}
			OnHandScanRemoved();
		}

		/// <summary>
		/// Stores the index directly; the binding in the constructor writes the same setting.
		/// </summary>
		private void comboBoxHandheldDetail_SelectedIndexChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Detail_Level_Index = this.comboBoxHandheldDetail.SelectedIndex;
		}

		/// <summary>
		/// Writes the setting, then shows or hides the debug format controls.
		/// </summary>
		private void checkEnableDebugMode_CheckedChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_EnableDebugMode = this.checkEnableDebugMode.Checked;
			updateHandheldOptionUI();
		}

		/// <summary>
		/// Index 2 triggers a firmware check against 3.1.0 for each scanner; each scanner below it
		/// shows a warning and resets the index to 0.
		/// </summary>
		private void comboBoxHandheldPreset_SelectedIndexChanged(object sender, EventArgs e) {
			bool enableMarked = comboBoxHandheldPreset.SelectedIndex == 2;
			if(enableMarked) {
				foreach(var scanner in ScannerManager.scannerList) {
					bool isHHSupported = scanner.IsFirmwareSameOrAbove("3.1.0");
					if(!isHHSupported) {
						MessageBox.Show(
							this,
							"This H3 firmware doesn't support Marker Alignment",
							"Warning",
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning
							);
						comboBoxHandheldPreset.SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Stores the debug format index: 0 STL, 1 internal.
		/// </summary>
		private void comboBoxHandheldDebugFormat_SelectedIndexChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_DebugFormat_Index = this.comboBoxHandheldDebugFormat.SelectedIndex;
		}

		/// <summary>
		/// Writes the capture-only setting from checkCaptureOnlyMode, also bound in the
		/// constructor.
		/// </summary>
		private void checkNoPreviewMode_CheckedChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_CaptureOnlyMode = this.checkCaptureOnlyMode.Checked;
		}

		/// <summary>
		/// Writes the fine alignment setting from checkFineAlignment.
		/// </summary>
		private void checkFIneAlignment_CheckedChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_FineAlignment = this.checkFineAlignment.Checked;
		}

		/// <summary>
		/// Applies the preset cut plane to the hand-scan preview with offset 0f, then opens the
		/// form showing the applied plane.
		/// </summary>
		private void buttonApplyCutplaneHH_Click(object sender, EventArgs e) {
			// The cut plane is applied to the hand-scan preview first; on failure nothing else
			// changes.
			if(!Registrator.REG_PresetCutPlaneHH(0f)) {
				Common.Report.Error(Common.Resources.Errors.CutPlaneFail);
				return;
			}
			// Cut plane and hand-scan buttons stay disabled until the cut plane form closes.
			groupControlHandheldCutplane.Enabled = false;
			groupControlHandheldButtons.Enabled = false;

			// Receives the three normal components filled in by REG_CutPlaneGet.
			float[] vec = new float[3];
			float dist = 0.0f;

			string name = Common.Properties.Settings.Default._HandheldPreviewGroupID;
			// Reads back the applied plane normal and distance for the preview group to show in
			// the form.
			Registrator.REG_CutPlaneGet(name, vec, ref dist);
			cutplaneForm = new HandheldCutplaneForm(vec, dist);

			// The form is placed at the centre of the main window, found by its form name.
			Point location = Application.OpenForms["FS3DMainW"].Location;
			location.X += Application.OpenForms["FS3DMainW"].Width / 2;
			location.Y += Application.OpenForms["FS3DMainW"].Height / 2;
			cutplaneForm.Location = location;
			cutplaneForm.StartPosition =
				FormStartPosition.Manual;
			// Closing the form re-enables the groups and picks apply or reset.
			cutplaneForm.FormClosed += new FormClosedEventHandler(CutplaneForm_FormClosed);
			// Kept above other windows and shown modeless, so the method returns at once.
			cutplaneForm.TopMost = true;
			cutplaneForm.Show();
		}

		/// <summary>
		/// The sender is always the cut plane form that raised FormClosed.
		/// </summary>
		private void CutplaneForm_FormClosed(object sender, FormClosedEventArgs e) {
			HandheldCutplaneForm form = (HandheldCutplaneForm)sender;
			groupControlHandheldCutplane.Enabled = true;
			groupControlHandheldButtons.Enabled = true;
			// Once a plane is applied only reset is offered; otherwise apply is offered again.
			buttonApplyCutplaneHH.Enabled = !form.applied;
			buttonResetCutplaneHH.Enabled = form.applied;
		}

		private void resetCutplaneUI() {
			// Called from worker jobs too, so the reset and button changes are marshalled onto the
			// UI thread.
			Common.EngineHandler.InvokeIfRequired(new Action(()=> {
				// Resets the preview cut plane before offering apply again.
				Registrator.REG_ResetCutPlaneHH();
				buttonApplyCutplaneHH.Enabled = true;
				buttonResetCutplaneHH.Enabled = false;
			}));

		}

		/// <summary>
		/// The reset runs inside a progress job; resetCutplaneUI marshals its control changes onto
		/// the UI thread.
		/// </summary>
		private void buttonResetCutplaneHH_Click(object sender, EventArgs e) {
			Common.GenericJob job = new Common.GenericJob(() => {
				resetCutplaneUI();
				float[] normal = new float[3];
				// A zero normal and zero distance announce that no cut plane is set.
				Common.EngineHandler.CallHandScanCutplaneSetEvent(normal, 0.0f);
			});
			// perform shows the cut plane reset message while the job runs.
			Engine.processingProgress.perform(job, Common.Resources.Messages.UI_Cutplane, Common.Resources.Messages.UI_Cutplane_Reset);
		}

		/// <summary>
		/// Ignored while updateScanOptions sets the radio group to match the setting.
		/// </summary>
		private void radioGroupScanMode_SelectedIndexChanged(object sender, EventArgs e) {
			if(ignoreEvents) return;
			// Scanner Mode
			if(radioGroupScanMode.SelectedIndex == (int)ScanMode.SCAN_MODE_INVALID) {
				// Setting the index raises this handler again with the scanner index, which saves
				// fixed mode.
				radioGroupScanMode.SelectedIndex = (int)ScanMode.SCAN_MODE_SCANNER;
				return;
			}

			// Any index other than scanner mode counts as handheld.
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan = (radioGroupScanMode.SelectedIndex == (int)ScanMode.SCAN_MODE_SCANNER ? false : true);
			// The new mode is broadcast before the panel refreshes.
			Common.EngineHandler.CallHandScanModeChangedEvent(PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan);
			// UI Control Update Related .
			handScanEnabled = PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan;
			// Refreshes the layout for the new mode after the cached flag is updated.
			updateUI();
		}

		private void comboBoxHandScanFPS_SelectedIndexChanged(object sender, EventArgs e) {
			// Reverse of the constructor mapping: index 0 stores 0 ("max"), index n stores 11 - n,
			// e.g. index 3 stores 8 FPS.
			if(comboBoxHandScanFPS.SelectedIndex == 0) {
				PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_FPS = 0;
			} else {
				// Example: index 10 stores 11 - 10 = 1 FPS.
				PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_FPS = ScanSetupCtrl.maxHandscanFPS + 1 - comboBoxHandScanFPS.SelectedIndex;
			}
		}

		/// <summary>
		/// Stores the smoothing index: 0 none, 1 standard, 2 less.
		/// </summary>
		private void comboBoxHandheldSmoothing_SelectedIndexChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Finalize_Post_Smoothing = this.comboBoxHandheldSmoothing.SelectedIndex;
		}

		/// <summary>
		/// Stores the result format and enables the tuning combos only for point cloud, index 0.
		/// </summary>
		private void comboBoxHandScanResultFormat_SelectedIndexChanged(object sender, EventArgs e) {
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_ScanResult_Format = this.comboBoxHandScanResultFormat.SelectedIndex;

			// Control the tunning option according to the result selected (0 = point cloud).
			if(PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_ScanResult_Format == 0) {
				this.comboBoxHandheldDetail.Enabled = true;
				this.comboBoxHandheldSmoothing.Enabled = true;
			} else {
				this.comboBoxHandheldDetail.Enabled = false;
				this.comboBoxHandheldSmoothing.Enabled = false;
			}
		}

		/// <summary>
		/// Disposes the designer container only when disposing is true, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds every control, applies the localized resources of the ScanSetupCtrl resource set
		/// and nests each control in its group. It binds the meshing, alignment, rotary, wide phase
		/// and easy-scan controls to application settings and attaches the event handlers used
		/// above. Limits are set here too: the density bar runs 5 to 100 in steps of 5 starting at
		/// 10, and mesh smoothing goes up to 25. BeginInit/EndInit and SuspendLayout/ResumeLayout
		/// bracket the setup.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanSetupCtrl));
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.checkEditHDR = new DevExpress.XtraEditors.CheckEdit();
			this.groupControlMeshing = new DevExpress.XtraEditors.GroupControl();
			this.checkIgnoreCutPlanes = new DevExpress.XtraEditors.CheckEdit();
			this.checkMarkerDetection = new DevExpress.XtraEditors.CheckEdit();
			this.spinEditMeshSmoothing = new DevExpress.XtraEditors.SpinEdit();
			this.labelControlSmoothing = new DevExpress.XtraEditors.LabelControl();
			this.labelControlMeshDensity = new DevExpress.XtraEditors.LabelControl();
			this.trackBarControlMeshDensity = new DevExpress.XtraEditors.TrackBarControl();
			this.labelControlGenerate = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxGenerate = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControlCleanUp = new DevExpress.XtraEditors.LabelControl();
			this.labelControlAlignment = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxCleanUp = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxAlignmentType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupControlTexture = new DevExpress.XtraEditors.GroupControl();
			this.labelControlProjector = new DevExpress.XtraEditors.LabelControl();
			this.textureList = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.checkEditEnableTexture = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditExternalTrigger = new DevExpress.XtraEditors.CheckEdit();
			this.groupControlScanning = new IndicatorGroupControl();
			this.checkEditLiveScan = new DevExpress.XtraEditors.CheckEdit();
			this.scanButtonCtrl1 = new ScanButtonCtrl();
			this.groupControlRotary = new IndicatorGroupControl();
			this.labelControlAfterScan = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditMergeAfterRotaryScan = new DevExpress.XtraEditors.ComboBoxEdit();
			this.simpleButtonCalibrateRotary = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditEnableRotary = new DevExpress.XtraEditors.CheckEdit();
			this.labelControlSteps = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEdit360NumScans = new DevExpress.XtraEditors.ComboBoxEdit();
			this.rotation360Label = new DevExpress.XtraEditors.LabelControl();
			this.checkEditWidePhase = new DevExpress.XtraEditors.CheckEdit();
			this.autoExposureButton = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditEnableAutoScan = new DevExpress.XtraEditors.CheckEdit();
			this.groupControlScanOptions = new DevExpress.XtraEditors.GroupControl();
			this.groupControlHandheldOption = new IndicatorGroupControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHandScanFPS = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkFineAlignment = new DevExpress.XtraEditors.CheckEdit();
			this.checkCaptureOnlyMode = new DevExpress.XtraEditors.CheckEdit();
			this.labelDebugFormat = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHandheldDebugFormat = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHandheldPreset = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkEnableDebugMode = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHandheldSmoothing = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHandheldDetail = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupControlSwitchScanningMode = new IndicatorGroupControl();
			this.radioGroupScanMode = new DevExpress.XtraEditors.RadioGroup();
			this.groupControlHandheldButtons = new IndicatorGroupControl();
			this.handheldRemovePreviousScansButton = new DevExpress.XtraEditors.SimpleButton();
			this.handheldPauseButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupControlHandheldCutplane = new IndicatorGroupControl();
			this.buttonResetCutplaneHH = new DevExpress.XtraEditors.SimpleButton();
			this.buttonApplyCutplaneHH = new DevExpress.XtraEditors.SimpleButton();
			this.groupControlHandheldPostProcessingOptions = new IndicatorGroupControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHandScanResultFormat = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditHDR.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlMeshing)).BeginInit();
			this.groupControlMeshing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkIgnoreCutPlanes.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkMarkerDetection.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMeshSmoothing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxGenerate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCleanUp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxAlignmentType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlTexture)).BeginInit();
			this.groupControlTexture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textureList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnableTexture.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditExternalTrigger.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlScanning)).BeginInit();
			this.groupControlScanning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditLiveScan.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlRotary)).BeginInit();
			this.groupControlRotary.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMergeAfterRotaryScan.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnableRotary.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit360NumScans.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditWidePhase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnableAutoScan.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlScanOptions)).BeginInit();
			this.groupControlScanOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldOption)).BeginInit();
			this.groupControlHandheldOption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandScanFPS.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFineAlignment.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkCaptureOnlyMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldDebugFormat.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldPreset.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEnableDebugMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldSmoothing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldDetail.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlSwitchScanningMode)).BeginInit();
			this.groupControlSwitchScanningMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupScanMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldButtons)).BeginInit();
			this.groupControlHandheldButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldCutplane)).BeginInit();
			this.groupControlHandheldCutplane.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldPostProcessingOptions)).BeginInit();
			this.groupControlHandheldPostProcessingOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandScanResultFormat.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTipController
			// 
			this.toolTipController.AutoPopDelay = 5000000;
			this.toolTipController.InitialDelay = 100;
			// 
			// checkEditHDR
			// 
			resources.ApplyResources(this.checkEditHDR, "checkEditHDR");
			this.checkEditHDR.Name = "checkEditHDR";
			this.checkEditHDR.Properties.Caption = resources.GetString("checkEditHDR.Properties.Caption");
			// 
			// groupControlMeshing
			// 
			this.groupControlMeshing.Controls.Add(this.checkIgnoreCutPlanes);
			this.groupControlMeshing.Controls.Add(this.checkMarkerDetection);
			this.groupControlMeshing.Controls.Add(this.spinEditMeshSmoothing);
			this.groupControlMeshing.Controls.Add(this.labelControlSmoothing);
			this.groupControlMeshing.Controls.Add(this.labelControlMeshDensity);
			this.groupControlMeshing.Controls.Add(this.trackBarControlMeshDensity);
			this.groupControlMeshing.Controls.Add(this.labelControlGenerate);
			this.groupControlMeshing.Controls.Add(this.comboBoxGenerate);
			this.groupControlMeshing.Controls.Add(this.labelControlCleanUp);
			this.groupControlMeshing.Controls.Add(this.labelControlAlignment);
			this.groupControlMeshing.Controls.Add(this.comboBoxCleanUp);
			this.groupControlMeshing.Controls.Add(this.comboBoxAlignmentType);
			resources.ApplyResources(this.groupControlMeshing, "groupControlMeshing");
			this.groupControlMeshing.Name = "groupControlMeshing";
			// 
			// checkIgnoreCutPlanes
			// 
			resources.ApplyResources(this.checkIgnoreCutPlanes, "checkIgnoreCutPlanes");
			this.checkIgnoreCutPlanes.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", LORBELIX.Properties.Settings.Default, "Processing_IgnoreCutPlanes", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkIgnoreCutPlanes.EditValue = LORBELIX.Properties.Settings.Default.Processing_IgnoreCutPlanes;
			this.checkIgnoreCutPlanes.Name = "checkIgnoreCutPlanes";
			this.checkIgnoreCutPlanes.Properties.Caption = resources.GetString("checkIgnoreCutPlanes.Properties.Caption");
			this.checkIgnoreCutPlanes.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkIgnoreCutPlanes.Properties.GlyphAlignment")));
			// 
			// checkMarkerDetection
			// 
			resources.ApplyResources(this.checkMarkerDetection, "checkMarkerDetection");
			this.checkMarkerDetection.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", LORBELIX.Properties.Settings.Default, "Scanning_Markers_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkMarkerDetection.EditValue = LORBELIX.Properties.Settings.Default.Scanning_Markers_Enabled;
			this.checkMarkerDetection.Name = "checkMarkerDetection";
			this.checkMarkerDetection.Properties.Caption = resources.GetString("checkMarkerDetection.Properties.Caption");
			this.checkMarkerDetection.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkMarkerDetection.Properties.GlyphAlignment")));
			// 
			// spinEditMeshSmoothing
			// 
			resources.ApplyResources(this.spinEditMeshSmoothing, "spinEditMeshSmoothing");
			this.spinEditMeshSmoothing.Name = "spinEditMeshSmoothing";
			this.spinEditMeshSmoothing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditMeshSmoothing.Properties.IsFloatValue = false;
			this.spinEditMeshSmoothing.Properties.Mask.EditMask = resources.GetString("spinEditMeshSmoothing.Properties.Mask.EditMask");
			this.spinEditMeshSmoothing.Properties.MaxLength = 2;
			this.spinEditMeshSmoothing.Properties.MaxValue = new decimal(new int[] {
				25,
				0,
				0,
				0});
			// 
			// labelControlSmoothing
			// 
			resources.ApplyResources(this.labelControlSmoothing, "labelControlSmoothing");
			this.labelControlSmoothing.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlSmoothing.Name = "labelControlSmoothing";
			// 
			// labelControlMeshDensity
			// 
			resources.ApplyResources(this.labelControlMeshDensity, "labelControlMeshDensity");
			this.labelControlMeshDensity.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlMeshDensity.Name = "labelControlMeshDensity";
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
			// labelControlGenerate
			// 
			resources.ApplyResources(this.labelControlGenerate, "labelControlGenerate");
			this.labelControlGenerate.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlGenerate.Name = "labelControlGenerate";
			// 
			// comboBoxGenerate
			// 
			resources.ApplyResources(this.comboBoxGenerate, "comboBoxGenerate");
			this.comboBoxGenerate.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", LORBELIX.Properties.Settings.Default, "Scanning_Generation_Type", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.comboBoxGenerate.Name = "comboBoxGenerate";
			this.comboBoxGenerate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxGenerate.Properties.Buttons"))))});
			this.comboBoxGenerate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxGenerate.SelectedIndexChanged += new System.EventHandler(this.comboBoxGenerate_SelectedIndexChanged);
			// 
			// labelControlCleanUp
			// 
			resources.ApplyResources(this.labelControlCleanUp, "labelControlCleanUp");
			this.labelControlCleanUp.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlCleanUp.Name = "labelControlCleanUp";
			// 
			// labelControlAlignment
			// 
			resources.ApplyResources(this.labelControlAlignment, "labelControlAlignment");
			this.labelControlAlignment.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlAlignment.Name = "labelControlAlignment";
			// 
			// comboBoxCleanUp
			// 
			resources.ApplyResources(this.comboBoxCleanUp, "comboBoxCleanUp");
			this.comboBoxCleanUp.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", LORBELIX.Properties.Settings.Default, "Processing_Generation_CleanUp", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.comboBoxCleanUp.Name = "comboBoxCleanUp";
			this.comboBoxCleanUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCleanUp.Properties.Buttons"))))});
			this.comboBoxCleanUp.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxCleanUp.SelectedIndexChanged += new System.EventHandler(this.comboBoxCleanUp_SelectedIndexChanged);
			// 
			// comboBoxAlignmentType
			// 
			resources.ApplyResources(this.comboBoxAlignmentType, "comboBoxAlignmentType");
			this.comboBoxAlignmentType.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", LORBELIX.Properties.Settings.Default, "Scanning_AutoAlignmentType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.comboBoxAlignmentType.Name = "comboBoxAlignmentType";
			this.comboBoxAlignmentType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxAlignmentType.Properties.Buttons"))))});
			this.comboBoxAlignmentType.Properties.Items.AddRange(new object[] {
				resources.GetString("comboBoxAlignmentType.Properties.Items"),
				resources.GetString("comboBoxAlignmentType.Properties.Items1"),
				resources.GetString("comboBoxAlignmentType.Properties.Items2")});
			this.comboBoxAlignmentType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxAlignmentType.SelectedIndexChanged += new System.EventHandler(this.comboBoxAlignmentType_SelectedIndexChanged);
			// 
			// groupControlTexture
			// 
			this.groupControlTexture.Controls.Add(this.labelControlProjector);
			this.groupControlTexture.Controls.Add(this.textureList);
			this.groupControlTexture.Controls.Add(this.checkEditEnableTexture);
			resources.ApplyResources(this.groupControlTexture, "groupControlTexture");
			this.groupControlTexture.Name = "groupControlTexture";
			// 
			// labelControlProjector
			// 
			this.labelControlProjector.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControlProjector, "labelControlProjector");
			this.labelControlProjector.Name = "labelControlProjector";
			// 
			// textureList
			// 
			resources.ApplyResources(this.textureList, "textureList");
			this.textureList.Name = "textureList";
			this.textureList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("textureList.Properties.Buttons"))))});
			this.textureList.SelectedIndexChanged += new System.EventHandler(this.textureList_SelectedIndexChanged);
			// 
			// checkEditEnableTexture
			// 
			resources.ApplyResources(this.checkEditEnableTexture, "checkEditEnableTexture");
			this.checkEditEnableTexture.Name = "checkEditEnableTexture";
			this.checkEditEnableTexture.Properties.Caption = resources.GetString("checkEditEnableTexture.Properties.Caption");
			this.checkEditEnableTexture.CheckedChanged += new System.EventHandler(this.checkEditEnableTexture_CheckedChanged);
			// 
			// checkEditExternalTrigger
			// 
			resources.ApplyResources(this.checkEditExternalTrigger, "checkEditExternalTrigger");
			this.checkEditExternalTrigger.Name = "checkEditExternalTrigger";
			this.checkEditExternalTrigger.Properties.Caption = resources.GetString("checkEditExternalTrigger.Properties.Caption");
			this.checkEditExternalTrigger.CheckedChanged += new System.EventHandler(this.checkEditExternalTrigger_CheckedChanged);
			// 
			// groupControlScanning
			// 
			this.groupControlScanning.Controls.Add(this.checkEditHDR);
			this.groupControlScanning.Controls.Add(this.checkEditLiveScan);
			this.groupControlScanning.Controls.Add(this.scanButtonCtrl1);
			resources.ApplyResources(this.groupControlScanning, "groupControlScanning");
			this.groupControlScanning.Name = "groupControlScanning";
			// 
			// checkEditLiveScan
			// 
			resources.ApplyResources(this.checkEditLiveScan, "checkEditLiveScan");
			this.checkEditLiveScan.Name = "checkEditLiveScan";
			this.checkEditLiveScan.Properties.Caption = resources.GetString("checkEditLiveScan.Properties.Caption");
			this.checkEditLiveScan.CheckedChanged += new System.EventHandler(this.checkEditLiveScan_CheckedChanged);
			// 
			// scanButtonCtrl1
			// 
			resources.ApplyResources(this.scanButtonCtrl1, "scanButtonCtrl1");
			this.scanButtonCtrl1.Name = "scanButtonCtrl1";
			this.scanButtonCtrl1.Click += new System.EventHandler(this.scanButtonCtrl1_Click);
			// 
			// groupControlRotary
			// 
			this.groupControlRotary.Controls.Add(this.labelControlAfterScan);
			this.groupControlRotary.Controls.Add(this.comboBoxEditMergeAfterRotaryScan);
			this.groupControlRotary.Controls.Add(this.simpleButtonCalibrateRotary);
			this.groupControlRotary.Controls.Add(this.checkEditEnableRotary);
			this.groupControlRotary.Controls.Add(this.labelControlSteps);
			this.groupControlRotary.Controls.Add(this.comboBoxEdit360NumScans);
			this.groupControlRotary.Controls.Add(this.rotation360Label);
			resources.ApplyResources(this.groupControlRotary, "groupControlRotary");
			this.groupControlRotary.Name = "groupControlRotary";
			// 
			// labelControlAfterScan
			// 
			resources.ApplyResources(this.labelControlAfterScan, "labelControlAfterScan");
			this.labelControlAfterScan.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlAfterScan.Name = "labelControlAfterScan";
			// 
			// comboBoxEditMergeAfterRotaryScan
			// 
			resources.ApplyResources(this.comboBoxEditMergeAfterRotaryScan, "comboBoxEditMergeAfterRotaryScan");
			this.comboBoxEditMergeAfterRotaryScan.Name = "comboBoxEditMergeAfterRotaryScan";
			this.comboBoxEditMergeAfterRotaryScan.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditMergeAfterRotaryScan.Properties.Buttons"))))});
			this.comboBoxEditMergeAfterRotaryScan.Properties.Items.AddRange(new object[] {
				resources.GetString("comboBoxEditMergeAfterRotaryScan.Properties.Items"),
				resources.GetString("comboBoxEditMergeAfterRotaryScan.Properties.Items1"),
				resources.GetString("comboBoxEditMergeAfterRotaryScan.Properties.Items2"),
				resources.GetString("comboBoxEditMergeAfterRotaryScan.Properties.Items3"),
				resources.GetString("comboBoxEditMergeAfterRotaryScan.Properties.Items4")});
			this.comboBoxEditMergeAfterRotaryScan.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditMergeAfterRotaryScan.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditMergeAfterRotaryScan_SelectedIndexChanged);
			// 
			// simpleButtonCalibrateRotary
			// 
			resources.ApplyResources(this.simpleButtonCalibrateRotary, "simpleButtonCalibrateRotary");
			this.simpleButtonCalibrateRotary.Name = "simpleButtonCalibrateRotary";
			this.simpleButtonCalibrateRotary.Click += new System.EventHandler(this.simpleButtonCalibrateRotary_Click);
			// 
			// checkEditEnableRotary
			// 
			this.checkEditEnableRotary.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", LORBELIX.Properties.Settings.Default, "Scanning_Rotary_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkEditEnableRotary.EditValue = LORBELIX.Properties.Settings.Default.Scanning_Rotary_Enabled;
			resources.ApplyResources(this.checkEditEnableRotary, "checkEditEnableRotary");
			this.checkEditEnableRotary.Name = "checkEditEnableRotary";
			this.checkEditEnableRotary.Properties.Caption = resources.GetString("checkEditEnableRotary.Properties.Caption");
			this.checkEditEnableRotary.CheckedChanged += new System.EventHandler(this.checkEdit360Scan_CheckedChanged);
			// 
			// labelControlSteps
			// 
			resources.ApplyResources(this.labelControlSteps, "labelControlSteps");
			this.labelControlSteps.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlSteps.Name = "labelControlSteps";
			// 
			// comboBoxEdit360NumScans
			// 
			resources.ApplyResources(this.comboBoxEdit360NumScans, "comboBoxEdit360NumScans");
			this.comboBoxEdit360NumScans.Name = "comboBoxEdit360NumScans";
			this.comboBoxEdit360NumScans.Properties.Appearance.Options.UseTextOptions = true;
			this.comboBoxEdit360NumScans.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.comboBoxEdit360NumScans.Properties.AppearanceDropDown.Options.UseTextOptions = true;
			this.comboBoxEdit360NumScans.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.comboBoxEdit360NumScans.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit360NumScans.Properties.Buttons"))))});
			this.comboBoxEdit360NumScans.Properties.Items.AddRange(new object[] {
				resources.GetString("comboBoxEdit360NumScans.Properties.Items"),
				resources.GetString("comboBoxEdit360NumScans.Properties.Items1"),
				resources.GetString("comboBoxEdit360NumScans.Properties.Items2"),
				resources.GetString("comboBoxEdit360NumScans.Properties.Items3"),
				resources.GetString("comboBoxEdit360NumScans.Properties.Items4"),
				resources.GetString("comboBoxEdit360NumScans.Properties.Items5"),
				resources.GetString("comboBoxEdit360NumScans.Properties.Items6")});
			this.comboBoxEdit360NumScans.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEdit360NumScans.EditValueChanged += new System.EventHandler(this.comboBoxEdit360NumScans_EditValueChanged);
			// 
			// rotation360Label
			// 
			resources.ApplyResources(this.rotation360Label, "rotation360Label");
			this.rotation360Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.rotation360Label.Name = "rotation360Label";
			// 
			// checkEditWidePhase
			// 
			resources.ApplyResources(this.checkEditWidePhase, "checkEditWidePhase");
			this.checkEditWidePhase.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", LORBELIX.Properties.Settings.Default, "Scanning_WidePhase_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkEditWidePhase.EditValue = LORBELIX.Properties.Settings.Default.Scanning_WidePhase_Enabled;
			this.checkEditWidePhase.Name = "checkEditWidePhase";
			this.checkEditWidePhase.Properties.Caption = resources.GetString("checkEditWidePhase.Properties.Caption");
			// 
			// autoExposureButton
			// 
			resources.ApplyResources(this.autoExposureButton, "autoExposureButton");
			this.autoExposureButton.Name = "autoExposureButton";
			this.autoExposureButton.Click += new System.EventHandler(this.autoExposureButton_Click);
			// 
			// checkEditEnableAutoScan
			// 
			resources.ApplyResources(this.checkEditEnableAutoScan, "checkEditEnableAutoScan");
			this.checkEditEnableAutoScan.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", LORBELIX.Properties.Settings.Default, "Scanning_EasyScan_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkEditEnableAutoScan.EditValue = LORBELIX.Properties.Settings.Default.Scanning_EasyScan_Enabled;
			this.checkEditEnableAutoScan.Name = "checkEditEnableAutoScan";
			this.checkEditEnableAutoScan.Properties.Caption = resources.GetString("checkEditEnableAutoScan.Properties.Caption");
			this.checkEditEnableAutoScan.CheckedChanged += new System.EventHandler(this.checkEditEnableAutoScan_CheckedChanged);
			// 
			// groupControlScanOptions
			// 
			this.groupControlScanOptions.Controls.Add(this.checkEditEnableAutoScan);
			this.groupControlScanOptions.Controls.Add(this.autoExposureButton);
			this.groupControlScanOptions.Controls.Add(this.checkEditWidePhase);
			this.groupControlScanOptions.Controls.Add(this.checkEditExternalTrigger);
			resources.ApplyResources(this.groupControlScanOptions, "groupControlScanOptions");
			this.groupControlScanOptions.Name = "groupControlScanOptions";
			// 
			// groupControlHandheldOption
			// 
			this.groupControlHandheldOption.Controls.Add(this.labelControl3);
			this.groupControlHandheldOption.Controls.Add(this.comboBoxHandScanFPS);
			this.groupControlHandheldOption.Controls.Add(this.checkFineAlignment);
			this.groupControlHandheldOption.Controls.Add(this.checkCaptureOnlyMode);
			this.groupControlHandheldOption.Controls.Add(this.labelDebugFormat);
			this.groupControlHandheldOption.Controls.Add(this.comboBoxHandheldDebugFormat);
			this.groupControlHandheldOption.Controls.Add(this.labelControl2);
			this.groupControlHandheldOption.Controls.Add(this.comboBoxHandheldPreset);
			this.groupControlHandheldOption.Controls.Add(this.checkEnableDebugMode);
			resources.ApplyResources(this.groupControlHandheldOption, "groupControlHandheldOption");
			this.groupControlHandheldOption.Name = "groupControlHandheldOption";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl3.Name = "labelControl3";
			// 
			// comboBoxHandScanFPS
			// 
			resources.ApplyResources(this.comboBoxHandScanFPS, "comboBoxHandScanFPS");
			this.comboBoxHandScanFPS.Name = "comboBoxHandScanFPS";
			this.comboBoxHandScanFPS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHandScanFPS.Properties.Buttons"))))});
			this.comboBoxHandScanFPS.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHandScanFPS.SelectedIndexChanged += new System.EventHandler(this.comboBoxHandScanFPS_SelectedIndexChanged);
			// 
			// checkFineAlignment
			// 
			resources.ApplyResources(this.checkFineAlignment, "checkFineAlignment");
			this.checkFineAlignment.Name = "checkFineAlignment";
			this.checkFineAlignment.Properties.Caption = resources.GetString("checkFineAlignment.Properties.Caption");
			this.checkFineAlignment.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkFineAlignment.Properties.GlyphAlignment")));
			this.checkFineAlignment.CheckedChanged += new System.EventHandler(this.checkFIneAlignment_CheckedChanged);
			// 
			// checkCaptureOnlyMode
			// 
			resources.ApplyResources(this.checkCaptureOnlyMode, "checkCaptureOnlyMode");
			this.checkCaptureOnlyMode.Name = "checkCaptureOnlyMode";
			this.checkCaptureOnlyMode.Properties.Caption = resources.GetString("checkCaptureOnlyMode.Properties.Caption");
			this.checkCaptureOnlyMode.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkCaptureOnlyMode.Properties.GlyphAlignment")));
			this.checkCaptureOnlyMode.CheckedChanged += new System.EventHandler(this.checkNoPreviewMode_CheckedChanged);
			// 
			// labelDebugFormat
			// 
			resources.ApplyResources(this.labelDebugFormat, "labelDebugFormat");
			this.labelDebugFormat.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.labelDebugFormat.Name = "labelDebugFormat";
			// 
			// comboBoxHandheldDebugFormat
			// 
			resources.ApplyResources(this.comboBoxHandheldDebugFormat, "comboBoxHandheldDebugFormat");
			this.comboBoxHandheldDebugFormat.Name = "comboBoxHandheldDebugFormat";
			this.comboBoxHandheldDebugFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHandheldDebugFormat.Properties.Buttons"))))});
			this.comboBoxHandheldDebugFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHandheldDebugFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxHandheldDebugFormat_SelectedIndexChanged);
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl2.Name = "labelControl2";
			// 
			// comboBoxHandheldPreset
			// 
			resources.ApplyResources(this.comboBoxHandheldPreset, "comboBoxHandheldPreset");
			this.comboBoxHandheldPreset.Name = "comboBoxHandheldPreset";
			this.comboBoxHandheldPreset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHandheldPreset.Properties.Buttons"))))});
			this.comboBoxHandheldPreset.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHandheldPreset.SelectedIndexChanged += new System.EventHandler(this.comboBoxHandheldPreset_SelectedIndexChanged);
			// 
			// checkEnableDebugMode
			// 
			resources.ApplyResources(this.checkEnableDebugMode, "checkEnableDebugMode");
			this.checkEnableDebugMode.Name = "checkEnableDebugMode";
			this.checkEnableDebugMode.Properties.Caption = resources.GetString("checkEnableDebugMode.Properties.Caption");
			this.checkEnableDebugMode.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkEnableDebugMode.Properties.GlyphAlignment")));
			this.checkEnableDebugMode.CheckedChanged += new System.EventHandler(this.checkEnableDebugMode_CheckedChanged);
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl4.Name = "labelControl4";
			// 
			// comboBoxHandheldSmoothing
			// 
			resources.ApplyResources(this.comboBoxHandheldSmoothing, "comboBoxHandheldSmoothing");
			this.comboBoxHandheldSmoothing.Name = "comboBoxHandheldSmoothing";
			this.comboBoxHandheldSmoothing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHandheldSmoothing.Properties.Buttons"))))});
			this.comboBoxHandheldSmoothing.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHandheldSmoothing.SelectedIndexChanged += new System.EventHandler(this.comboBoxHandheldSmoothing_SelectedIndexChanged);
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl1.Name = "labelControl1";
			// 
			// comboBoxHandheldDetail
			// 
			resources.ApplyResources(this.comboBoxHandheldDetail, "comboBoxHandheldDetail");
			this.comboBoxHandheldDetail.Name = "comboBoxHandheldDetail";
			this.comboBoxHandheldDetail.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHandheldDetail.Properties.Buttons"))))});
			this.comboBoxHandheldDetail.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHandheldDetail.SelectedIndexChanged += new System.EventHandler(this.comboBoxHandheldDetail_SelectedIndexChanged);
			// 
			// groupControlSwitchScanningMode
			// 
			this.groupControlSwitchScanningMode.Controls.Add(this.radioGroupScanMode);
			resources.ApplyResources(this.groupControlSwitchScanningMode, "groupControlSwitchScanningMode");
			this.groupControlSwitchScanningMode.Name = "groupControlSwitchScanningMode";
			// 
			// radioGroupScanMode
			// 
			this.radioGroupScanMode.AutoSizeInLayoutControl = true;
			resources.ApplyResources(this.radioGroupScanMode, "radioGroupScanMode");
			this.radioGroupScanMode.Name = "radioGroupScanMode";
			this.radioGroupScanMode.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupScanMode.Properties.Appearance.BackColor")));
			this.radioGroupScanMode.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupScanMode.Properties.Appearance.Options.UseTextOptions = true;
			this.radioGroupScanMode.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.radioGroupScanMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupScanMode.Properties.Columns = 2;
			this.radioGroupScanMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items"), resources.GetString("radioGroupScanMode.Properties.Items1")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items2"), resources.GetString("radioGroupScanMode.Properties.Items3"))});
			this.radioGroupScanMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupScanMode_SelectedIndexChanged);
			// 
			// groupControlHandheldButtons
			// 
			this.groupControlHandheldButtons.Controls.Add(this.handheldRemovePreviousScansButton);
			this.groupControlHandheldButtons.Controls.Add(this.handheldPauseButton);
			resources.ApplyResources(this.groupControlHandheldButtons, "groupControlHandheldButtons");
			this.groupControlHandheldButtons.Name = "groupControlHandheldButtons";
			this.groupControlHandheldButtons.ShowCaption = false;
			// 
			// handheldRemovePreviousScansButton
			// 
			resources.ApplyResources(this.handheldRemovePreviousScansButton, "handheldRemovePreviousScansButton");
			this.handheldRemovePreviousScansButton.Name = "handheldRemovePreviousScansButton";
			this.handheldRemovePreviousScansButton.Click += new System.EventHandler(this.handheldRemoveButton_Click);
			// 
			// handheldPauseButton
			// 
			resources.ApplyResources(this.handheldPauseButton, "handheldPauseButton");
			this.handheldPauseButton.Name = "handheldPauseButton";
			this.handheldPauseButton.Click += new System.EventHandler(this.handheldPauseButton_Click);
			// 
			// groupControlHandheldCutplane
			// 
			this.groupControlHandheldCutplane.Controls.Add(this.buttonResetCutplaneHH);
			this.groupControlHandheldCutplane.Controls.Add(this.buttonApplyCutplaneHH);
			resources.ApplyResources(this.groupControlHandheldCutplane, "groupControlHandheldCutplane");
			this.groupControlHandheldCutplane.Name = "groupControlHandheldCutplane";
			// 
			// buttonResetCutplaneHH
			// 
			resources.ApplyResources(this.buttonResetCutplaneHH, "buttonResetCutplaneHH");
			this.buttonResetCutplaneHH.Name = "buttonResetCutplaneHH";
			this.buttonResetCutplaneHH.Click += new System.EventHandler(this.buttonResetCutplaneHH_Click);
			// 
			// buttonApplyCutplaneHH
			// 
			resources.ApplyResources(this.buttonApplyCutplaneHH, "buttonApplyCutplaneHH");
			this.buttonApplyCutplaneHH.Name = "buttonApplyCutplaneHH";
			this.buttonApplyCutplaneHH.Click += new System.EventHandler(this.buttonApplyCutplaneHH_Click);
			// 
			// groupControlHandheldPostProcessingOptions
			// 
			this.groupControlHandheldPostProcessingOptions.Controls.Add(this.labelControl5);
			this.groupControlHandheldPostProcessingOptions.Controls.Add(this.comboBoxHandScanResultFormat);
			this.groupControlHandheldPostProcessingOptions.Controls.Add(this.labelControl4);
			this.groupControlHandheldPostProcessingOptions.Controls.Add(this.comboBoxHandheldSmoothing);
			this.groupControlHandheldPostProcessingOptions.Controls.Add(this.comboBoxHandheldDetail);
			this.groupControlHandheldPostProcessingOptions.Controls.Add(this.labelControl1);
			resources.ApplyResources(this.groupControlHandheldPostProcessingOptions, "groupControlHandheldPostProcessingOptions");
			this.groupControlHandheldPostProcessingOptions.Name = "groupControlHandheldPostProcessingOptions";
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl5.Name = "labelControl5";
			// 
			// comboBoxHandScanResultFormat
			// 
			resources.ApplyResources(this.comboBoxHandScanResultFormat, "comboBoxHandScanResultFormat");
			this.comboBoxHandScanResultFormat.Name = "comboBoxHandScanResultFormat";
			this.comboBoxHandScanResultFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHandScanResultFormat.Properties.Buttons"))))});
			this.comboBoxHandScanResultFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHandScanResultFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxHandScanResultFormat_SelectedIndexChanged);
			// 
			// ScanSetupCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupControlHandheldCutplane);
			this.Controls.Add(this.groupControlScanOptions);
			this.Controls.Add(this.groupControlHandheldButtons);
			this.Controls.Add(this.groupControlScanning);
			this.Controls.Add(this.groupControlHandheldPostProcessingOptions);
			this.Controls.Add(this.groupControlHandheldOption);
			this.Controls.Add(this.groupControlRotary);
			this.Controls.Add(this.groupControlTexture);
			this.Controls.Add(this.groupControlMeshing);
			this.Controls.Add(this.groupControlSwitchScanningMode);
			this.Name = "ScanSetupCtrl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.checkEditHDR.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlMeshing)).EndInit();
			this.groupControlMeshing.ResumeLayout(false);
			this.groupControlMeshing.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkIgnoreCutPlanes.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkMarkerDetection.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMeshSmoothing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarControlMeshDensity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxGenerate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCleanUp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxAlignmentType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlTexture)).EndInit();
			this.groupControlTexture.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textureList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnableTexture.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditExternalTrigger.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlScanning)).EndInit();
			this.groupControlScanning.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEditLiveScan.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlRotary)).EndInit();
			this.groupControlRotary.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMergeAfterRotaryScan.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnableRotary.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit360NumScans.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditWidePhase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnableAutoScan.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlScanOptions)).EndInit();
			this.groupControlScanOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldOption)).EndInit();
			this.groupControlHandheldOption.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandScanFPS.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFineAlignment.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkCaptureOnlyMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldDebugFormat.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldPreset.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEnableDebugMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldSmoothing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandheldDetail.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlSwitchScanningMode)).EndInit();
			this.groupControlSwitchScanningMode.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioGroupScanMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldButtons)).EndInit();
			this.groupControlHandheldButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldCutplane)).EndInit();
			this.groupControlHandheldCutplane.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControlHandheldPostProcessingOptions)).EndInit();
			this.groupControlHandheldPostProcessingOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHandScanResultFormat.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Owns the tooltip controller and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl labelControlGenerate;
		private DevExpress.XtraEditors.LabelControl labelControlAlignment;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxAlignmentType;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxGenerate;
		private DevExpress.XtraEditors.CheckEdit checkEditEnableRotary;
		/// <summary>
		/// IndicatorGroupControl groups hold status icons; updateRotaryIcon and updateScanIcons
		/// clear and refill the rotary and scanning groups.
		/// </summary>
		private IndicatorGroupControl groupControlRotary;
		private DevExpress.XtraEditors.LabelControl rotation360Label;
		private DevExpress.XtraEditors.LabelControl labelControlSteps;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit360NumScans;
		private DevExpress.XtraEditors.GroupControl groupControlMeshing;
		private IndicatorGroupControl groupControlScanning;
		private DevExpress.Utils.ToolTipController toolTipController;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCalibrateRotary;
		private DevExpress.XtraEditors.LabelControl labelControlCleanUp;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxCleanUp;
		private DevExpress.XtraEditors.LabelControl labelControlMeshDensity;
		private DevExpress.XtraEditors.TrackBarControl trackBarControlMeshDensity;
		private DevExpress.XtraEditors.CheckEdit checkEditHDR;
		private DevExpress.XtraEditors.GroupControl groupControlTexture;
		private DevExpress.XtraEditors.CheckEdit checkEditEnableTexture;
		private DevExpress.XtraEditors.ImageComboBoxEdit textureList;
		private DevExpress.XtraEditors.LabelControl labelControlProjector;
		/// <summary>
		/// Its text switches between STOP, SCAN and EASY SCAN in updateScanOptions.
		/// </summary>
		private ScanButtonCtrl scanButtonCtrl1;
		private DevExpress.XtraEditors.CheckEdit checkEditLiveScan;
		private DevExpress.XtraEditors.LabelControl labelControlSmoothing;
		private DevExpress.XtraEditors.SpinEdit spinEditMeshSmoothing;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditMergeAfterRotaryScan;
		private DevExpress.XtraEditors.LabelControl labelControlAfterScan;
		private DevExpress.XtraEditors.CheckEdit checkEditExternalTrigger;
		private DevExpress.XtraEditors.CheckEdit checkEditWidePhase;
		private DevExpress.XtraEditors.SimpleButton autoExposureButton;
		private DevExpress.XtraEditors.CheckEdit checkEditEnableAutoScan;
		private DevExpress.XtraEditors.GroupControl groupControlScanOptions;
		private DevExpress.XtraEditors.CheckEdit checkMarkerDetection;
		private DevExpress.XtraEditors.CheckEdit checkIgnoreCutPlanes;
		private IndicatorGroupControl groupControlHandheldOption;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHandheldDetail;
		private IndicatorGroupControl groupControlSwitchScanningMode;
		private IndicatorGroupControl groupControlHandheldButtons;
		private DevExpress.XtraEditors.SimpleButton handheldPauseButton;
		private DevExpress.XtraEditors.CheckEdit checkEnableDebugMode;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHandheldPreset;
		private DevExpress.XtraEditors.LabelControl labelDebugFormat;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHandheldDebugFormat;
		private DevExpress.XtraEditors.CheckEdit checkCaptureOnlyMode;
		private IndicatorGroupControl groupControlHandheldCutplane;
		private DevExpress.XtraEditors.SimpleButton buttonResetCutplaneHH;
		private DevExpress.XtraEditors.SimpleButton buttonApplyCutplaneHH;
		/// <summary>
		/// Item indices match the ScanMode values used throughout the class.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup radioGroupScanMode;
		private DevExpress.XtraEditors.CheckEdit checkFineAlignment;
		private DevExpress.XtraEditors.SimpleButton handheldRemovePreviousScansButton;
		/// <summary>
		/// Index 0 means max; index n maps to 11 - n FPS.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHandScanFPS;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHandheldSmoothing;
		private IndicatorGroupControl groupControlHandheldPostProcessingOptions;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHandScanResultFormat;
	}
}
