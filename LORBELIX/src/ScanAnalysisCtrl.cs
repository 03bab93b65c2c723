/*
 * Lets the user pick a reference scan and a target scan, computes the deviation between them, and
 * shows it as a color map with adjustable tolerance bands. A combo selection goes through
 * dropDownButton_Click, which loads the chosen groups. Calculate runs calculateProcess, which can
 * align the scans first, then calls Engine.Deviation and, on success, updateUI. updateUI calls
 * updateStats, which picks nominal, step-size and step-count limits and pushes them through
 * Registrator.REG_DeviationColorsSet. The spin-edit property setters detach their own
 * EditValueChanged handlers while writing, so limits set from code skip the clamping and saving
 * that user edits trigger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using System.IO;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using Common;

namespace LORBELIX
{
	/// <summary>
	/// Acts as one project state: OnEnterState subscribes to full project updates, and OnLeaveState
	/// tears down the deviation, the temporary group and that subscription.
	/// </summary>
	public class ScanAnalysisCtrl : IProjectState
	{
		//vars
		#region privateVars

		private string _ReferenceScan;
		/// <summary>
		/// Group names of the chosen scans, null when nothing is chosen; calculateProcess needs
		/// both set and different.
		/// </summary>
		private string _TargetScan;
		/// <summary>
		/// Set by updateUI after a successful deviation and cleared by reset, a new combo selection
		/// or a new scan; it decides whether resizing redraws the color bar and whether selection
		/// changes must clear the deviation first.
		/// </summary>
		private bool _DeviationLoaded;
		/// <summary>
		/// True only while Engine.ScanWithSettings runs, so a full project update raised during the
		/// scan does not re-run Init and wipe the selections.
		/// </summary>
		private bool _ScanDeviation;
		/// <summary>
		/// True only during the updateStats call made by the reset-scale button, which makes
		/// updateStats skip the saved-limits branch.
		/// </summary>
		private bool resetButtonClicked;

		#endregion
		//vars
		// constructor
		#region intitalization

		internal ScanAnalysisCtrl()
		{
			// Must run first, because the lines below use spin edits and check boxes created here.
			InitializeComponent();

			// Every resize of the 3D control re-sends the current limits and redraws the color
			// bar.
			Common.EngineHandler.UI_D3DControlResized += new Common.EngineHandler.UI_D3DControlResizHandler(OnD3DControlResized);

			// In this mode updateStats takes step count and step size from fixed settings, so the
			// user cannot edit them.
			if (Common.Properties.Settings.Default.Global_EyePrintPro)
			{
				spinEditStep.Enabled = false;
				spinEditStepSize.Enabled = false;
			}

			// Controls
			checkEditInvertSign.DataBindings.Add(new System.Windows.Forms.Binding("Checked", LORBELIX.Properties.Settings.Default, "Processing_Deviation_InvertSign", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

			// Both scan names are still null, so the Calculate button starts disabled.
			updateCalculateButtonUI();
		}

		/// <summary>
		/// D3D ctrl has resized let the deviation manager know. The add in needs the width and height
		/// to render the text
		/// </summary>
		void OnD3DControlResized()
		{
            // The color bar is shown only when a deviation is loaded; otherwise it is hidden
            // again.
            Registrator.REG_DeviationColorsSet(norminalPositive, norminalNegative, clamp, stepSize, step);
			showColorMap(_DeviationLoaded);
		}

		#endregion
		// constructor

		// Options
		#region Options

		
		private void simpleButtonResetScale_Click(object sender, EventArgs e)
		{
			// Raising the flag makes updateStats rebuild the limits from the current statistics
			// (fixed or automatic) instead of loading the saved ones; clearing it right after lets
			// later calls use saved limits again.
			resetButtonClicked = true;
			updateStats();
			resetButtonClicked = false;
            // updateStats writes the spin edits through setters that suppress their handlers, so
            // the new limits must be pushed here explicitly.
            Registrator.REG_DeviationColorsSet(norminalPositive, norminalNegative, clamp, stepSize, step);
			showColorMap(true);
			Common.EngineHandler.CallProjectUpdate(Common.EngineHandler.ProjectEventState.Modified);
		}

		#endregion
		// Options

		// Processing
		#region Processing
		private void simpleButtonCalculate_Click(object sender, EventArgs e)
		{

			calculateProcess();

			
		}
		/// <summary>
		/// Returns false after reporting an error when the scans are equal or missing, or when the
		/// deviation fails. Equality is tested first, so with neither scan chosen (null == null)
		/// the same-scan error is the one reported.
		/// </summary>
		private bool calculateProcess()
		{
			// check that both are selected and not the same
			if (_ReferenceScan == _TargetScan)
			{
				Common.Report.Error(Common.Resources.Errors.SameScanSelected);
				return false;
			}

			if (_ReferenceScan == null || _TargetScan == null)
			{
				Common.Report.Error(Common.Resources.Errors.NoScansSelected);
				return false;
			}

			// The finally block restores the default cursor even if an engine call throws.
			try
			{
				UI.AppForm.Cursor = Cursors.AppStarting;

				//hide reference
				Project.hide(_ReferenceScan, !checkEditShowReference.Checked);

				bool AlignBeforeDev = Properties.Settings.Default.Processing_Deviation_AlignBeforeDeviation;
				// Locking the reference, unlocking the target and selecting both sets up the
				// project state that Engine.Align(null) then works on.
				if (AlignBeforeDev)
				{
				
					// Align the meshs
					// lock the reference mesh and unlock the target mesh
					if (!Project.isLocked(_ReferenceScan))
					{
						Project.Lock(_ReferenceScan);
					}
					if (Project.isLocked(_TargetScan))
					{
						Project.unlock(_TargetScan);
					}

					// Select both scans
					if (!Project.isSelected(_ReferenceScan))
					{
						Project.select(_ReferenceScan);
					}
					if (!Project.isSelected(_TargetScan))
					{
						Project.select(_TargetScan);
					}

					// align
					Engine.Align(null);
				}

				
				// Unlock the meshs for deviation
				Project.unlock(_ReferenceScan);
				// Both scans are unlocked before the deviation whether or not alignment ran.
				Project.unlock(_TargetScan);

				// The check box is bound to Processing_Deviation_InvertSign in the constructor, so
				// this also reflects the saved setting.
				bool invertDev = checkEditInvertSign.Checked;
				// calculate deviation
				if (!Engine.Deviation(_ReferenceScan, _TargetScan, invertDev))
				{
					Common.Report.Error(Common.Resources.Errors.UI_DeviationFailed);
					return false;
				}

				// Runs only when Engine.Deviation succeeded; it fills statistics, limits and the
				// color map.
				updateUI();
			}
			finally
			{
				UI.AppForm.Cursor = Cursors.Default;
			}
			return true;
		}

		#endregion
		// Processing

		// Exporting
		#region exporting

		private void simpleButtonExportDeviation_Click(object sender, EventArgs e)
		{
			// Exports the target scan's deviation; it returns silently when there is no target or
			// no group for it.
			if (_TargetScan == null)
				return; // nothing selected

			ScanGroup group = Project.getGroup(_TargetScan);
			if (group == null)
				return;

			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.SelectedPath = Paths.ExportScans;
			if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
				return;

			string directory = folderBrowserDialog.SelectedPath;

			if (directory == null)
				return;

			string name = _TargetScan;

			// For a target named "part1" and the folder "C:\out", this gives
			// "C:\out\part1_dev.txt".
			string path = System.IO.Path.Combine(directory, name + "_dev.txt");

			bool exportPointIDs = checkEditExportPointIDs.Checked;
			bool exportNorminals = checkEditExportNominal.Checked;

			Engine.DeviationExport(_TargetScan, exportPointIDs, exportNorminals, path);

		}

		#endregion
		// Exporting

		// Settings
		#region settings
		internal void OnNUDChange()
		{
			 // Clears any callout before pushing the new limits, so a callout drawn with the old
			 // colors does not stay.
			 Registrator.REG_ClearCallOut();			
			Registrator.REG_DeviationColorsSet(norminalPositive, norminalNegative, clamp,stepSize, step);
		}

		/// <summary>
		/// Positive nominal limit. The setter rounds to three decimals (0.12345 becomes 0.123) and
		/// detaches the change handler during the write, so code-set values skip clamping, saving
		/// and the color push.
		/// </summary>
		internal float norminalPositive
		{
			get
			{
				return (float)spinEditNorminalPositive.Value;
			}
			set
			{
					spinEditNorminalPositive.EditValueChanged -= new EventHandler(spinEditNorminalPositive_EditValueChanged);
				decimal val = (decimal)value;
				spinEditNorminalPositive.Value = Math.Round(val,3);
				spinEditNorminalPositive.EditValueChanged += new EventHandler(spinEditNorminalPositive_EditValueChanged);
			}
		}

		/// <summary>
		/// Negative counterpart of norminalPositive, with the same rounding and handler
		/// suppression.
		/// </summary>
		internal float norminalNegative
		{
			get
			{
				return (float)spinEditNorminalNegative.Value;
			}
			set
			{
				spinEditNorminalNegative.EditValueChanged -= new EventHandler(spinEditNorminalNegative_EditValueChanged);
				decimal val = (decimal)value;
				spinEditNorminalNegative.Value = Math.Round(val,3);
				spinEditNorminalNegative.EditValueChanged += new EventHandler(spinEditNorminalNegative_EditValueChanged);
			}
		}
		/// <summary>
		/// Read straight from Processing_Deviation_Clamping, which spinEditMaxLimit is bound to; it
		/// caps step × stepSize in the step handlers.
		/// </summary>
		internal float clamp
		{
			get
			{
				return LORBELIX.Properties.Settings.Default.Processing_Deviation_Clamping;				
			}
		}

		/// <summary>
		/// Step size of the color bands. The setter rounds to three decimals and also sets both
		/// nominal spin increments to a quarter of the step.
		/// </summary>
		internal float stepSize
		{
			get
			{
				return (float)spinEditStepSize.Value;
			}
			set
			{
				spinEditStepSize.EditValueChanged -= new EventHandler(spinEditStepSize_EditValueChanged);
				decimal val = (decimal)value;
				val = Math.Round(val,3);
				spinEditStepSize.Value = (decimal) val;
				// For example, a step size of 0.2 gives nominal increments of 0.05.
				decimal roundNumber = Math.Round((val / 4), 3);// we could change this for smaller increments
				setIncrement(roundNumber);
				spinEditStepSize.EditValueChanged += new EventHandler(spinEditStepSize_EditValueChanged);
			}
		}

		/// <summary>
		/// Number of color steps; the spin edit's designer range is 3 to 15, and the value is read
		/// as an integer.
		/// </summary>
		internal int step
		{
			get
			{
				return (int)spinEditStep.Value;
			}
			set
			{
					spinEditStep.EditValueChanged -= new EventHandler(spinEditStep_EditValueChanged);
				spinEditStep.Value = (decimal) value;
				spinEditStep.EditValueChanged += new EventHandler(spinEditStep_EditValueChanged);
			}
		}

		#endregion
		// settings

		// UI Stats
		#region statistics

		float avgAbs = 0;
		/// <summary>
		/// Statistics from the last updateStats, kept for the statistics form and the min/max
		/// labels.
		/// </summary>
		float avgMin = 0;
		float avgMax = 0;
		float devMin = 0;
		float devMax = 0;
		float devStd = 0;
		/// <summary>
		/// Zeroes the statistics and refills them through Registrator using the clamping value,
		/// then picks the limits. Saved limits win unless the reset button called it; otherwise
		/// fixed settings apply when Global_EyePrintPro is set; otherwise the limits are derived
		/// automatically.
		/// </summary>
		internal void updateStats()
		{
			avgAbs = 0;
			avgMin = 0;
			avgMax = 0;
			devMin = 0;
			devMax = 0;
			devStd = 0;

			Registrator.REG_DeviationMinMax(ref devMin, ref devMax, LORBELIX.Properties.Settings.Default.Processing_Deviation_Clamping);
			Registrator.REG_DeviationMinMaxAverage(ref avgMin, ref avgMax, LORBELIX.Properties.Settings.Default.Processing_Deviation_Clamping);
			Registrator.REG_DeviationAbsoluteAverage(ref avgAbs, LORBELIX.Properties.Settings.Default.Processing_Deviation_Clamping);
			Registrator.REG_DeviationStandard(ref devStd, LORBELIX.Properties.Settings.Default.Processing_Deviation_Clamping);

			if (!resetButtonClicked && LORBELIX.Properties.Settings.Default.Processing_Deviation_SaveLimits)
			{
				loadLimits();
			}
			else if (Common.Properties.Settings.Default.Global_EyePrintPro)
			{
				step = LORBELIX.Properties.Settings.Default.Processing_Deviation_FixedNumSteps;
				stepSize = LORBELIX.Properties.Settings.Default.Processing_Deviation_FixedStepSize;
				// A zero step size is replaced by 0.001, which keeps the band count derivable in
				// spinEditStep_EditValueChanged.
				stepSize = stepSize == 0? 0.001f:stepSize;
				norminalPositive = LORBELIX.Properties.Settings.Default.Processing_Deviation_FixedNorminal;
				norminalNegative = -LORBELIX.Properties.Settings.Default.Processing_Deviation_FixedNorminal;
			}
			else
			{
				// auto generate settings
				norminalPositive = avgMax < 0.001f ? 0.001f : avgMax;
				// The automatic nominal band uses the average extremes but is at least ±0.001;
				// avgMax 0.0004 becomes 0.001, while avgMin −0.02 stays −0.02.
				norminalNegative = avgMin > -0.001f ? -0.001f : avgMin;
				// Step Size						
				step = 5;
				// Five steps cover the larger absolute extreme; for devMax 0.3 and devMin −0.5
				// this gives 0.5 / 5 = 0.1.
				stepSize = Math.Max(Math.Abs(devMax),Math.Abs(devMin)) / step;
				stepSize = stepSize == 0 ? 0.001f : stepSize;
			}
			

			// The labels show the raw extremes, not the limits chosen above.
			labelControlMax.Text = devMax.ToString();
			labelControlMin.Text = devMin.ToString();
		}

		#endregion
		// UI Stats

		//main UI
		#region UIControl

		/// <summary>
		/// this function gets called after a deviation has finished
		/// it lets the user work with the deviation
		/// it also deselects all scans and recenters the view
		/// </summary>
		internal void updateUI()
		{
			// Statistics come first because REG_DeviationColorsSet below reads the limits that
			// updateStats just wrote.
			updateStats();

			Registrator.REG_DeviationColorsSet(norminalPositive, norminalNegative, clamp, stepSize, step);

			showColorMap( true);

	
			Project.deselectAll();
			Project.recenter();
			
			changeDetailDisplay(true);
			_DeviationLoaded = true;

			Common.EngineHandler.CallProjectUpdate(Common.EngineHandler.ProjectEventState.Modified); // make sure everything is redrawn
		}

		private void updateCalculateButtonUI()
		{
			// Enabled only when both names are non-empty and differ.
			simpleButtonCalculate.Enabled = !String.IsNullOrEmpty(_ReferenceScan) && !String.IsNullOrEmpty(_TargetScan) && _ReferenceScan != _TargetScan;
		}

		private void checkEditShowReference_CheckedChanged(object sender, EventArgs e)
		{
			// Before any reference is chosen there is nothing to hide.
			if (_ReferenceScan == null)
				return; // not initialized

			Project.hide(_ReferenceScan, !checkEditShowReference.Checked);
			Common.EngineHandler.CallProjectUpdate(Common.EngineHandler.ProjectEventState.Modified); // Make sure everything is redrawn
		}

		/// <summary>
		/// Handles a new selection in either combo. A loaded deviation is torn down first because
		/// the scan pair is changing. The combo's previous group is unloaded, then any chosen scan
		/// that is not loaded yet is loaded.
		/// </summary>
		private void dropDownButton_Click(ScanSelectionCombo currentMeshDropDown)
		{

			try
			{
				UI.AppForm.Cursor = Cursors.AppStarting;

				// Remove deviation in case deviation was loaded
				if (_DeviationLoaded)
				{
					showColorMap(false);
					Registrator.REG_ClearCallOut();
					Registrator.REG_DeviationClear();
					Engine.UnloadAll();
					changeDetailDisplay(false);
					_DeviationLoaded = false;
				}

				// Is it reference or target	
				if (currentMeshDropDown == referenceCombo)
				{
					if (_ReferenceScan != null)
					{
						// The previously chosen reference is unloaded before being replaced, so
						// only the current pair stays loaded.
						Project.unloadGroup(_ReferenceScan);
					}
					_ReferenceScan = currentMeshDropDown.GetSelectedScan();
				}
				else
				{
					if (_TargetScan != null)
					{
						Project.unloadGroup(_TargetScan);
					}
					_TargetScan = currentMeshDropDown.GetSelectedScan();
				}

				// Load the scans
				if (!String.IsNullOrEmpty(_ReferenceScan) && !Project.isLoaded(_ReferenceScan))
				{
					Project.loadGroup(_ReferenceScan);
				}
				if (!String.IsNullOrEmpty(_TargetScan) && !Project.isLoaded(_TargetScan))
				{
					Project.loadGroup(_TargetScan);
				}
				
				Project.recenter();
			}
			finally
			{
				// Runs even if loading throws, so the Calculate button always matches the current
				// names.
				updateCalculateButtonUI();
				UI.AppForm.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Shows or hides the limits, display and export groups together; the front order is reset
		/// only when they are shown.
		/// </summary>
		private void changeDetailDisplay(bool visible)
		{
			limitsGroup.Visible = visible;
			groupControlDisplay.Visible = visible;
			groupControlExportDeviation.Visible = visible;
			if (visible)
			{
				limitsGroup.BringToFront();
				groupControlDisplay.BringToFront();
				groupControlExportDeviation.BringToFront();
			}
		}

		#endregion
		//main UI

		// Public Functions
		#region PublicFunctions
		internal void reset()
		{
			// Clears the deviation, callouts and loaded scans in the engine, then forgets both
			// selections. The event subscriptions are left as they are, so OnLeaveState removes
			// its own separately.
			Registrator.REG_ClearCallOut();
			Registrator.REG_DeviationClear();
			Engine.UnloadAll();

			_ReferenceScan = null;
			_TargetScan = null;

			referenceCombo.Clear();
			targetCombo.Clear();

			updateCalculateButtonUI();
			changeDetailDisplay(false);

			_DeviationLoaded = false;
		}

		/// <summary>
		/// Rebuilds the control on full updates only, and not while scanWithSettings is running.
		/// </summary>
		private void UI_ProjectUpdate(Common.EngineHandler.ProjectEventState state, bool fullUpdate)
		{
			if (!fullUpdate)
				return; // only full updates (lots of stuff changed)

			if (_ScanDeviation)
				return; // Do not reinitialize in the middle of a deviation event.

			Init();
		}
		#endregion
		// Public Functions


		// State Implimentation
		#region StateImp

		internal override void OnEnterState(Type previousType)
		{
			// Init runs before subscribing, so its own reset does not pass through
			// UI_ProjectUpdate.
			Init();

			Common.EngineHandler.ProjectUpdate += new Common.EngineHandler.ProjectEventHandler(UI_ProjectUpdate);
		}

		/// <summary>
		/// Returns false to stay in this state when there is no next state or
		/// UI.CheckProjectModified refuses; otherwise it cleans up and returns true.
		/// </summary>
		internal override bool OnLeaveState(Type nextType)
		{
			if (nextType == null)
			{
				return false;
			}

			if (!UI.CheckProjectModified())
				return false;

			reset();

			// Removing works with a fresh delegate because delegates compare equal when their
			// target and method match.
			Common.EngineHandler.ProjectUpdate -= new Common.EngineHandler.ProjectEventHandler(UI_ProjectUpdate);
			remTempFileInProject();
			// clean up
			showColorMap(false);
			Registrator.REG_ClearCallOut();
			return true;
		}

		private void Init()
		{
			reset();

			// Both lists list meshes only and hide grouped scans, so either combo can offer the
			// same scan; calculateProcess rejects a pair of equal names.
			referenceCombo.BuildScanList(ScanSelectionCombo.ScanSelectionFlags.MeshesOnly | ScanSelectionCombo.ScanSelectionFlags.HideGroupedScans);
			targetCombo.BuildScanList(ScanSelectionCombo.ScanSelectionFlags.MeshesOnly | ScanSelectionCombo.ScanSelectionFlags.HideGroupedScans);

			// With no valid mesh the whole reference group is disabled, which also disables
			// Calculate and the target combo inside it.
			if (referenceCombo.Count < 1)
			{
				Report.Error(Common.Resources.Errors.NoScansValidForDeviation);
				// Do not allow then to reference a scan if there is not a valid one
				referenceGroup.Enabled = false;
			}
			else
			{
				referenceGroup.Enabled = true;
			}

			// update the UI Controls
			comboBoxEditDeviationType.SelectedIndex = LORBELIX.Properties.Settings.Default.Processing_Deviation_SelDevAlg;
			// Setting these controls fires their change handlers, which write the same values back
			// to the settings.
			checkEditAlignBeforeDeviation.Checked = LORBELIX.Properties.Settings.Default.Processing_Deviation_AlignBeforeDeviation;
			checkEditDeleteScannedData.Checked = LORBELIX.Properties.Settings.Default.Processing_Deviation_DeleteScannedData;
		}

		#endregion
		// State Implimentation


		//Drop down boxes
		private void referenceCombo_Click(object sender, EventArgs e)
		{
			// Both combos share one handler, which tells them apart by reference.
			dropDownButton_Click(referenceCombo);
		}

		private void targetCombo_Click(object sender, EventArgs e)
		{
			dropDownButton_Click(targetCombo);
		}

		
		/// <summary>
		/// Scans a new target against the chosen reference and runs the deviation on it. The
		/// reference is loaded and locked, the scan runs with the UI_ProjectUpdate guard raised,
		/// and exactly one new scan is used as the target.
		/// </summary>
		private void scanButtonCtrl1_Click(object sender, EventArgs e)
		{
			// Calling a new scan		

			if (_ReferenceScan == null)
			{
				Common.Report.Error(Common.Resources.Errors.ReferenceNotSelected);
				return;
			}

			// The old target is unloaded and the target list rebuilt, so the new scan can appear
			// in it.
			if (_TargetScan != null)
			{
				Project.unloadGroup(_TargetScan);
				targetCombo.Clear();
				targetCombo.BuildScanList(ScanSelectionCombo.ScanSelectionFlags.MeshesOnly | ScanSelectionCombo.ScanSelectionFlags.HideGroupedScans);
			}

			if (_DeviationLoaded)
			{
				Registrator.REG_DeviationClear();
				showColorMap(false);
				Registrator.REG_ClearCallOut();
				_DeviationLoaded = false;
			}

			// Cut planes are set to be ignored here so that cutting does not remove the newly
			// scanned data. The user's setting is restored on every exit path.
			bool ignoreCutPlanes = Properties.Settings.Default.Processing_IgnoreCutPlanes;
			Properties.Settings.Default.Processing_IgnoreCutPlanes = true; // so cut wont get rid of it

			// In this rotary setup the scan is refused before anything else changes, and the
			// cut-plane setting is restored.
			if (Properties.Settings.Default.Scanning_Rotary_Enabled && Properties.Settings.Default.Scanning_Rotary_MergeAfterRotaryScan < 3)
			{
				Report.Error(Common.Resources.Errors.Deviation_RotaryScanFinalize);
				Properties.Settings.Default.Processing_IgnoreCutPlanes = ignoreCutPlanes;
				return;
			}

			bool removeSourceData = Properties.Settings.Default.Processing_Finalize_RemoveSourceData;
			Properties.Settings.Default.Processing_Finalize_RemoveSourceData = true; // the 2nd one is always removed
			
			// lock the reference
			if (!Project.isLoaded(_ReferenceScan))
			{
				Project.loadGroup(_ReferenceScan);
			}

			// Locked so the new scan does not move the reference.
			Project.Lock(_ReferenceScan);
			List<string> newScans = null;

			_ScanDeviation = true;
			Engine.ScanWithSettings(out newScans, false);			
			_ScanDeviation = false;

			// get the scanned data
			if (newScans != null && newScans.Count == 1)
			{
				// Only exactly one new scan continues; otherwise no deviation is computed and both
				// settings are restored below.
				string name = newScans[0];

				if (Properties.Settings.Default.Processing_Deviation_DeleteScannedData)
				{
					// These are not removed automatically	
					try
					{
						// replace the old temp group with the new scan
						remTempFileInProject();
						// Any previous temp group is removed from the project before its folder is
						// deleted, so the new scan can take the temp name and folder.
						Project.clearTempGroup(); // remove old target if need be

						Project.unloadGroup(name);

						Directory.Delete(Project.tempGroupFullName); // delete the old target group folder
						
						// set the alias of the new scan to the temp group, remove it from the project and move it over the target group
						ScanGroup tempGroup = Project.getGroup(name);
						// The alias is saved while the group is still in its own directory, and
						// only then is the folder moved to the temp location.
						tempGroup.alias = Project.tempGroupName;
						// save to update alias
						tempGroup.Save();
						Directory.Move(Project.getGroup(name).Dir, Project.tempGroupFullName);
						// The scan's original entry is dropped and the group is added again under
						// tempGroupName, so later code uses the temp name as the target.
						Project.remGroup(name);
						
						// add the new target group with its new name
						name = Project.tempGroupName;
						ScanGroup group = Project.getGroup(name);

						Project.addGroup(group);
						
					}
					catch (Exception ex)
					{
						// On failure both overridden settings are restored before returning.
						Report.Error(ex.Data.ToString());
						Properties.Settings.Default.Processing_Finalize_RemoveSourceData = removeSourceData;
						Properties.Settings.Default.Processing_IgnoreCutPlanes = ignoreCutPlanes;
						return;
					}
				}

				// Setup the target and perform deviation
				_TargetScan = name;
				if (!Project.isLoaded(_TargetScan))
				{
					Project.loadGroup(_TargetScan);
				}

				// The result is ignored; calculateProcess has already reported any error.
				calculateProcess();
			}

			Properties.Settings.Default.Processing_Finalize_RemoveSourceData = removeSourceData;
			Properties.Settings.Default.Processing_IgnoreCutPlanes = ignoreCutPlanes;
		}

		/// <summary>
		/// Writes the current limits to the settings and saves the file at once.
		/// </summary>
		private void saveLimits()
		{
			LORBELIX.Properties.Settings.Default.Processing_Deviation_Norminal_Positive = norminalPositive;
			LORBELIX.Properties.Settings.Default.Processing_Deviation_Norminal_Negative = norminalNegative;
			LORBELIX.Properties.Settings.Default.Processing_Deviation_SavedStepSize = stepSize;
			LORBELIX.Properties.Settings.Default.Processing_Deviation_NumOfStep = step;
			LORBELIX.Properties.Settings.Default.Save(); // save file
		}

		/// <summary>
		/// Loads through the setters, so no handlers run, then applies floors: a saved positive
		/// nominal of 0 becomes 0.001 and a step size of 0 becomes 0.001. stepSize is set before
		/// step, so the increment follows the loaded step size.
		/// </summary>
		private void loadLimits()
		{
			norminalPositive = LORBELIX.Properties.Settings.Default.Processing_Deviation_Norminal_Positive;
			norminalNegative = LORBELIX.Properties.Settings.Default.Processing_Deviation_Norminal_Negative;
			stepSize = LORBELIX.Properties.Settings.Default.Processing_Deviation_SavedStepSize;
			step = LORBELIX.Properties.Settings.Default.Processing_Deviation_NumOfStep;
			norminalPositive = norminalPositive < 0.001f ? 0.001f : norminalPositive;
			norminalNegative = norminalNegative > -0.001f ? -0.001f : norminalNegative;
			stepSize = stepSize == 0 ? 0.001f : stepSize;
		}

		/// <summary>
		/// Removes the temp group used by scans with deleted data; reset and OnLeaveState rely on
		/// this.
		/// </summary>
		private void remTempFileInProject()
		{
			Project.remGroup(Project.tempGroupName);
		}

		private void comboBoxEditDeviationType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// These three handlers only store the user's choice in the settings.
			LORBELIX.Properties.Settings.Default.Processing_Deviation_SelDevAlg = comboBoxEditDeviationType.SelectedIndex;
		}

		private void checkEditAlignBeforeDeviation_CheckedChanged(object sender, EventArgs e)
		{
			LORBELIX.Properties.Settings.Default.Processing_Deviation_AlignBeforeDeviation = checkEditAlignBeforeDeviation.Checked;
		}

		private void checkEditDeleteScannedData_CheckedChanged(object sender, EventArgs e)
		{
			LORBELIX.Properties.Settings.Default.Processing_Deviation_DeleteScannedData = checkEditDeleteScannedData.Checked;
		}

		/// <summary>
		/// Checking the box saves the current limits right away, and the binding also sets
		/// Processing_Deviation_SaveLimits; unchecking saves nothing.
		/// </summary>
		private void checkEditSaveLimits_CheckedChanged(object sender, EventArgs e)
		{
			// save limits right away
			if (checkEditSaveLimits.Checked)
			{
				saveLimits();
			}
		}

		private void simpleButtonShowStatistics_Click(object sender, EventArgs e)
		{

			// Shows the values from the last updateStats, which are zero until a deviation has
			// run.
			DeviationStatisticsForm.Show(devMax, devMin, avgMax, avgMin, avgAbs, devStd);
		}

		/// <summary>
		/// Caps the positive nominal at stepSize × step: with 0.1 and 5 steps, an entry of 0.8
		/// becomes 0.5. When the link box is unchecked the negative value mirrors it.
		/// </summary>
		private void spinEditNorminalPositive_EditValueChanged(object sender, EventArgs e)
		{
			float np = norminalPositive;
			float max = stepSize * step;
			if (np > max)
				np = max;			
			norminalPositive = np;

			// Check if norminal is linked together
			if (!checkEditNorminalControl.Checked)
			{
				norminalNegative = -np;
			}

			//  if we are saving, save now.
			if (LORBELIX.Properties.Settings.Default.Processing_Deviation_SaveLimits)
			{
				saveLimits();
			}

			OnNUDChange();
			this.Refresh();
		}

		private void spinEditNorminalNegative_EditValueChanged(object sender, EventArgs e)
		{
			// Caps the negative nominal at −stepSize × step, for example −0.5 for 0.1 and 5 steps.
			float nn = norminalNegative;
			float min = -stepSize * step;
			if (nn < min)
				norminalNegative = min;

			// if we are saving, save now.
			if (LORBELIX.Properties.Settings.Default.Processing_Deviation_SaveLimits)
			{
				saveLimits();
			}

			OnNUDChange();
			this.Refresh();
		}

		private void spinEditStepSize_EditValueChanged(object sender, EventArgs e)
		{
			// Keeps step × stepSize within clamp: with clamp 1.0 and 5 steps, any step size above
			// 0.2 becomes 0.2.
			float max = clamp / step;
			if (stepSize > max)
				stepSize = max;			
			// Assigning through the setter rounds to three decimals and refreshes the nominal
			// increments even when no cap applied.
			stepSize = stepSize;
			checkNorminalValue();

			// if we are saving, save now.
			if (LORBELIX.Properties.Settings.Default.Processing_Deviation_SaveLimits)
			{
				saveLimits();
			}

			OnNUDChange();
			this.Refresh();
		}

		private void spinEditStep_EditValueChanged(object sender, EventArgs e)
		{
			// The cast truncates: clamp 1.0 and step size 0.3 give 3.33, so at most 3 steps.
			int max = (int)(clamp / stepSize);
			if (step > max)
				step = max;
			checkNorminalValue();

			// if we are saving, save now.
			if (LORBELIX.Properties.Settings.Default.Processing_Deviation_SaveLimits)
			{
				saveLimits();
			}

			OnNUDChange();
			this.Refresh();
		}

		private void simpleButtonCallOut_Click(object sender, EventArgs e)
		{
			// Puts the primary 3D control into callout mode and waits for a point to be picked.
			D3DControl.mPrimaryControl.measureID = 1; // make call out

			D3DControl.mPrimaryControl.CoOrdinateCtrlEvent += new D3DControl.CoOrdinateFunction(MakeCallOutFromSelectedPoint);
		}

		private void simpleButtonClearCallOut_Click(object sender, EventArgs e)
		{
			Registrator.REG_ClearCallOut();
		}


		// Called with each ctrlClick 
		private void MakeCallOutFromSelectedPoint(object sender, int x, int y)
		{
			D3DControl ctrl = sender as D3DControl;
			// Mode and subscription are cleared before the callout is made, so each button press
			// gives one callout.
			ctrl.measureID = -1; // stop callouts
			ctrl.ClearCoOrdinateEvent();
			Registrator.REG_MakeCallOutFromPointSelect(x, y);
		}


		/// <summary>
		/// After a step or step-size change, pulls both nominals back inside ±stepSize × step; the
		/// setters keep this from re-entering the nominal handlers.
		/// </summary>
		private void checkNorminalValue()
		{
			float np = norminalPositive;
			float max = stepSize * step;
			if (np > max)
			{
				norminalPositive = max;
			}
			float nn = norminalNegative;
			float min = - stepSize * step;
			if (nn < min)
			{
				norminalNegative = min;
			}
		}

		/// <summary>
		/// Both nominal spin edits always share one increment, set from the step size.
		/// </summary>
		private void setIncrement(decimal incrementSize)
		{
			spinEditNorminalPositive.Properties.Increment = incrementSize;
			spinEditNorminalNegative.Properties.Increment = incrementSize;
		}

		/// <summary>
		/// The individual-text flag is sent on every call, whether the bar is shown or hidden.
		/// </summary>
		private void showColorMap(bool show)
		{
			Registrator.REG_ShowDeviationColorMapBar(show);
			Registrator.REG_DeviationColorMapShowIndividualText(true); // always hijack every time
		}

		private void checkEditNorminalControl_CheckedChanged(object sender, EventArgs e)
		{
			// Depending on checjed, disable the norminal negative control or enable it
			spinEditNorminalNegative.Enabled = checkEditNorminalControl.Checked;

			// Put the negative controls to the positive just to be sure
			if (!checkEditNorminalControl.Checked)
			{
				// When unlinked, the negative spin is disabled and mirrors the positive value,
				// then the limits are pushed.
				norminalNegative = -norminalPositive;
				OnNUDChange(); // resave them
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer components only when called from Dispose(), not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.GroupControl groupControlDisplay;
		private DevExpress.XtraEditors.CheckEdit checkEditShowReference;
		private DevExpress.XtraEditors.GroupControl groupControlExportDeviation;
		private DevExpress.XtraEditors.CheckEdit checkEditExportNominal;
		private DevExpress.XtraEditors.CheckEdit checkEditExportPointIDs;
		private DevExpress.XtraEditors.SimpleButton simpleButtonExportDeviation;
		private DevExpress.XtraEditors.GroupControl referenceGroup;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCalculate;
		private ScanSelectionCombo referenceCombo;
		private ScanSelectionCombo targetCombo;
		private DevExpress.XtraEditors.GroupControl groupControlScantoCompare;
		private ScanButtonCtrl scanButtonCtrl1;
		private DevExpress.XtraEditors.CheckEdit checkEditDeleteScannedData;
		private DevExpress.XtraEditors.LabelControl labelControl19;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDeviationType;
		private DevExpress.XtraEditors.CheckEdit checkEditAlignBeforeDeviation;
		private DevExpress.XtraEditors.SimpleButton simpleButtonResetScale;
		private DevExpress.XtraEditors.CheckEdit checkEditSaveLimits;
		private DevExpress.XtraEditors.SpinEdit spinEditStep;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.GroupControl limitsGroup;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.SpinEdit spinEditNorminalPositive;
		private DevExpress.XtraEditors.SimpleButton simpleButtonShowStatistics;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.SpinEdit spinEditNorminalNegative;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.SpinEdit spinEditStepSize;
		private DevExpress.XtraEditors.LabelControl labelControlMin;
		private DevExpress.XtraEditors.LabelControl labelControlMax;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.CheckEdit checkEditNorminalControl;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.SimpleButton simpleButtonClearCallOut;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCreateCallOut;
		/// <summary>
		/// Bound to Processing_Deviation_Clamping with no change handler here; the new clamp is
		/// used the next time the step handlers or a limits push read it.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinEditMaxLimit;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.GroupControl groupControlLimits;
		private DevExpress.XtraEditors.GroupControl groupControlNorminal;
		private DevExpress.XtraEditors.CheckEdit checkEditInvertSign;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanAnalysisCtrl));
			this.groupControlDisplay = new DevExpress.XtraEditors.GroupControl();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButtonClearCallOut = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCreateCallOut = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonShowStatistics = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditShowReference = new DevExpress.XtraEditors.CheckEdit();
			this.groupControlExportDeviation = new DevExpress.XtraEditors.GroupControl();
			this.simpleButtonExportDeviation = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditExportNominal = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditExportPointIDs = new DevExpress.XtraEditors.CheckEdit();
			this.referenceGroup = new DevExpress.XtraEditors.GroupControl();
			this.checkEditInvertSign = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditAlignBeforeDeviation = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditDeviationType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.targetCombo = new ScanSelectionCombo();
			this.referenceCombo = new ScanSelectionCombo();
			this.simpleButtonCalculate = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.groupControlScantoCompare = new DevExpress.XtraEditors.GroupControl();
			this.checkEditDeleteScannedData = new DevExpress.XtraEditors.CheckEdit();
			this.scanButtonCtrl1 = new ScanButtonCtrl();
			this.simpleButtonResetScale = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditSaveLimits = new DevExpress.XtraEditors.CheckEdit();
			this.spinEditStep = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
			this.limitsGroup = new DevExpress.XtraEditors.GroupControl();
			this.groupControlLimits = new DevExpress.XtraEditors.GroupControl();
			this.spinEditStepSize = new DevExpress.XtraEditors.SpinEdit();
			this.labelControlMax = new DevExpress.XtraEditors.LabelControl();
			this.labelControlMin = new DevExpress.XtraEditors.LabelControl();
			this.spinEditMaxLimit = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.groupControlNorminal = new DevExpress.XtraEditors.GroupControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditNorminalPositive = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.checkEditNorminalControl = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditNorminalNegative = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupControlDisplay)).BeginInit();
			this.groupControlDisplay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowReference.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlExportDeviation)).BeginInit();
			this.groupControlExportDeviation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditExportNominal.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditExportPointIDs.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.referenceGroup)).BeginInit();
			this.referenceGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditInvertSign.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditAlignBeforeDeviation.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDeviationType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlScantoCompare)).BeginInit();
			this.groupControlScantoCompare.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDeleteScannedData.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditSaveLimits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStep.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.limitsGroup)).BeginInit();
			this.limitsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).BeginInit();
			this.groupControlLimits.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStepSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMaxLimit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlNorminal)).BeginInit();
			this.groupControlNorminal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditNorminalPositive.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditNorminalControl.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditNorminalNegative.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControlDisplay
			// 
			this.groupControlDisplay.AppearanceCaption.Options.UseTextOptions = true;
			this.groupControlDisplay.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.groupControlDisplay.Controls.Add(this.labelControl11);
			this.groupControlDisplay.Controls.Add(this.simpleButtonClearCallOut);
			this.groupControlDisplay.Controls.Add(this.simpleButtonCreateCallOut);
			this.groupControlDisplay.Controls.Add(this.simpleButtonShowStatistics);
			this.groupControlDisplay.Controls.Add(this.checkEditShowReference);
			resources.ApplyResources(this.groupControlDisplay, "groupControlDisplay");
			this.groupControlDisplay.Name = "groupControlDisplay";
			// 
			// labelControl11
			// 
			this.labelControl11.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl11, "labelControl11");
			this.labelControl11.Name = "labelControl11";
			// 
			// simpleButtonClearCallOut
			// 
			resources.ApplyResources(this.simpleButtonClearCallOut, "simpleButtonClearCallOut");
			this.simpleButtonClearCallOut.Name = "simpleButtonClearCallOut";
			this.simpleButtonClearCallOut.Click += new System.EventHandler(this.simpleButtonClearCallOut_Click);
			// 
			// simpleButtonCreateCallOut
			// 
			resources.ApplyResources(this.simpleButtonCreateCallOut, "simpleButtonCreateCallOut");
			this.simpleButtonCreateCallOut.Name = "simpleButtonCreateCallOut";
			this.simpleButtonCreateCallOut.Click += new System.EventHandler(this.simpleButtonCallOut_Click);
			// 
			// simpleButtonShowStatistics
			// 
			resources.ApplyResources(this.simpleButtonShowStatistics, "simpleButtonShowStatistics");
			this.simpleButtonShowStatistics.Name = "simpleButtonShowStatistics";
			this.simpleButtonShowStatistics.Click += new System.EventHandler(this.simpleButtonShowStatistics_Click);
			// 
			// checkEditShowReference
			// 
			resources.ApplyResources(this.checkEditShowReference, "checkEditShowReference");
			this.checkEditShowReference.Name = "checkEditShowReference";
			this.checkEditShowReference.Properties.Caption = resources.GetString("checkEditShowReference.Properties.Caption");
			this.checkEditShowReference.CheckedChanged += new System.EventHandler(this.checkEditShowReference_CheckedChanged);
			// 
			// groupControlExportDeviation
			// 
			this.groupControlExportDeviation.AppearanceCaption.Options.UseTextOptions = true;
			this.groupControlExportDeviation.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.groupControlExportDeviation.Controls.Add(this.simpleButtonExportDeviation);
			this.groupControlExportDeviation.Controls.Add(this.checkEditExportNominal);
			this.groupControlExportDeviation.Controls.Add(this.checkEditExportPointIDs);
			resources.ApplyResources(this.groupControlExportDeviation, "groupControlExportDeviation");
			this.groupControlExportDeviation.Name = "groupControlExportDeviation";
			// 
			// simpleButtonExportDeviation
			// 
			resources.ApplyResources(this.simpleButtonExportDeviation, "simpleButtonExportDeviation");
			this.simpleButtonExportDeviation.Name = "simpleButtonExportDeviation";
			this.simpleButtonExportDeviation.Click += new System.EventHandler(this.simpleButtonExportDeviation_Click);
			// 
			// checkEditExportNominal
			// 
			resources.ApplyResources(this.checkEditExportNominal, "checkEditExportNominal");
			this.checkEditExportNominal.Name = "checkEditExportNominal";
			this.checkEditExportNominal.Properties.Caption = resources.GetString("checkEditExportNominal.Properties.Caption");
			// 
			// checkEditExportPointIDs
			// 
			resources.ApplyResources(this.checkEditExportPointIDs, "checkEditExportPointIDs");
			this.checkEditExportPointIDs.Name = "checkEditExportPointIDs";
			this.checkEditExportPointIDs.Properties.Caption = resources.GetString("checkEditExportPointIDs.Properties.Caption");
			// 
			// referenceGroup
			// 
			this.referenceGroup.AppearanceCaption.Options.UseTextOptions = true;
			this.referenceGroup.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.referenceGroup.Controls.Add(this.checkEditInvertSign);
			this.referenceGroup.Controls.Add(this.checkEditAlignBeforeDeviation);
			this.referenceGroup.Controls.Add(this.labelControl19);
			this.referenceGroup.Controls.Add(this.comboBoxEditDeviationType);
			this.referenceGroup.Controls.Add(this.targetCombo);
			this.referenceGroup.Controls.Add(this.referenceCombo);
			this.referenceGroup.Controls.Add(this.simpleButtonCalculate);
			this.referenceGroup.Controls.Add(this.labelControl6);
			this.referenceGroup.Controls.Add(this.labelControl5);
			resources.ApplyResources(this.referenceGroup, "referenceGroup");
			this.referenceGroup.Name = "referenceGroup";
			// 
			// checkEditInvertSign
			// 
			resources.ApplyResources(this.checkEditInvertSign, "checkEditInvertSign");
			this.checkEditInvertSign.Name = "checkEditInvertSign";
			this.checkEditInvertSign.Properties.Caption = resources.GetString("checkEditInvertSign.Properties.Caption");
			// 
			// checkEditAlignBeforeDeviation
			// 
			resources.ApplyResources(this.checkEditAlignBeforeDeviation, "checkEditAlignBeforeDeviation");
			this.checkEditAlignBeforeDeviation.Name = "checkEditAlignBeforeDeviation";
			this.checkEditAlignBeforeDeviation.Properties.Caption = resources.GetString("checkEditAlignBeforeDeviation.Properties.Caption");
			this.checkEditAlignBeforeDeviation.CheckedChanged += new System.EventHandler(this.checkEditAlignBeforeDeviation_CheckedChanged);
			// 
			// labelControl19
			// 
			this.labelControl19.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl19, "labelControl19");
			this.labelControl19.Name = "labelControl19";
			// 
			// comboBoxEditDeviationType
			// 
			resources.ApplyResources(this.comboBoxEditDeviationType, "comboBoxEditDeviationType");
			this.comboBoxEditDeviationType.Name = "comboBoxEditDeviationType";
			this.comboBoxEditDeviationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditDeviationType.Properties.Buttons"))))});
			this.comboBoxEditDeviationType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditDeviationType.Properties.Items"),
            resources.GetString("comboBoxEditDeviationType.Properties.Items1")});
			this.comboBoxEditDeviationType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.comboBoxEditDeviationType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditDeviationType_SelectedIndexChanged);
			// 
			// targetCombo
			// 
			resources.ApplyResources(this.targetCombo, "targetCombo");
			this.targetCombo.Name = "targetCombo";
			this.targetCombo.SelectedIndex = -1;
			this.targetCombo.SelectedIndexChanged += new ScanSelectionCombo.SelectedIndexChangedEventHandler(this.targetCombo_Click);
			// 
			// referenceCombo
			// 
			resources.ApplyResources(this.referenceCombo, "referenceCombo");
			this.referenceCombo.Name = "referenceCombo";
			this.referenceCombo.SelectedIndex = -1;
			this.referenceCombo.SelectedIndexChanged += new ScanSelectionCombo.SelectedIndexChangedEventHandler(this.referenceCombo_Click);
			// 
			// simpleButtonCalculate
			// 
			resources.ApplyResources(this.simpleButtonCalculate, "simpleButtonCalculate");
			this.simpleButtonCalculate.Name = "simpleButtonCalculate";
			this.simpleButtonCalculate.Click += new System.EventHandler(this.simpleButtonCalculate_Click);
			// 
			// labelControl6
			// 
			this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// labelControl5
			// 
			this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// groupControlScantoCompare
			// 
			this.groupControlScantoCompare.AppearanceCaption.Options.UseTextOptions = true;
			this.groupControlScantoCompare.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.groupControlScantoCompare.Controls.Add(this.checkEditDeleteScannedData);
			this.groupControlScantoCompare.Controls.Add(this.scanButtonCtrl1);
			resources.ApplyResources(this.groupControlScantoCompare, "groupControlScantoCompare");
			this.groupControlScantoCompare.Name = "groupControlScantoCompare";
			// 
			// checkEditDeleteScannedData
			// 
			resources.ApplyResources(this.checkEditDeleteScannedData, "checkEditDeleteScannedData");
			this.checkEditDeleteScannedData.Name = "checkEditDeleteScannedData";
			this.checkEditDeleteScannedData.Properties.Caption = resources.GetString("checkEditDeleteScannedData.Properties.Caption");
			this.checkEditDeleteScannedData.CheckedChanged += new System.EventHandler(this.checkEditDeleteScannedData_CheckedChanged);
			// 
			// scanButtonCtrl1
			// 
			resources.ApplyResources(this.scanButtonCtrl1, "scanButtonCtrl1");
			this.scanButtonCtrl1.Name = "scanButtonCtrl1";
			this.scanButtonCtrl1.Click += new System.EventHandler(this.scanButtonCtrl1_Click);
			// 
			// simpleButtonResetScale
			// 
			resources.ApplyResources(this.simpleButtonResetScale, "simpleButtonResetScale");
			this.simpleButtonResetScale.Name = "simpleButtonResetScale";
			this.simpleButtonResetScale.Click += new System.EventHandler(this.simpleButtonResetScale_Click);
			// 
			// checkEditSaveLimits
			// 
			this.checkEditSaveLimits.DataBindings.Add(new System.Windows.Forms.Binding("Checked", LORBELIX.Properties.Settings.Default, "Processing_Deviation_SaveLimits", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			resources.ApplyResources(this.checkEditSaveLimits, "checkEditSaveLimits");
			this.checkEditSaveLimits.Name = "checkEditSaveLimits";
			this.checkEditSaveLimits.Properties.Caption = resources.GetString("checkEditSaveLimits.Properties.Caption");
			this.checkEditSaveLimits.CheckedChanged += new System.EventHandler(this.checkEditSaveLimits_CheckedChanged);
			// 
			// spinEditStep
			// 
			resources.ApplyResources(this.spinEditStep, "spinEditStep");
			this.spinEditStep.Name = "spinEditStep";
			this.spinEditStep.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditStep.Properties.EditValueChangedDelay = 300;
			this.spinEditStep.Properties.IsFloatValue = false;
			this.spinEditStep.Properties.Mask.EditMask = resources.GetString("spinEditStep.Properties.Mask.EditMask");
			this.spinEditStep.Properties.MaxValue = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.spinEditStep.Properties.MinValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.spinEditStep.Properties.ValidateOnEnterKey = true;
			this.spinEditStep.EditValueChanged += new System.EventHandler(this.spinEditStep_EditValueChanged);
			// 
			// labelControl13
			// 
			this.labelControl13.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl13, "labelControl13");
			this.labelControl13.Name = "labelControl13";
			// 
			// limitsGroup
			// 
			this.limitsGroup.AppearanceCaption.Options.UseTextOptions = true;
			this.limitsGroup.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.limitsGroup.Controls.Add(this.groupControlLimits);
			this.limitsGroup.Controls.Add(this.groupControlNorminal);
			this.limitsGroup.Controls.Add(this.simpleButtonResetScale);
			resources.ApplyResources(this.limitsGroup, "limitsGroup");
			this.limitsGroup.Name = "limitsGroup";
			// 
			// groupControlLimits
			// 
			this.groupControlLimits.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlLimits.Appearance.BackColor")));
			this.groupControlLimits.Appearance.Options.UseBackColor = true;
			this.groupControlLimits.Controls.Add(this.spinEditStepSize);
			this.groupControlLimits.Controls.Add(this.checkEditSaveLimits);
			this.groupControlLimits.Controls.Add(this.labelControlMax);
			this.groupControlLimits.Controls.Add(this.labelControlMin);
			this.groupControlLimits.Controls.Add(this.spinEditMaxLimit);
			this.groupControlLimits.Controls.Add(this.spinEditStep);
			this.groupControlLimits.Controls.Add(this.labelControl12);
			this.groupControlLimits.Controls.Add(this.labelControl13);
			this.groupControlLimits.Controls.Add(this.labelControl8);
			this.groupControlLimits.Controls.Add(this.labelControl7);
			this.groupControlLimits.Controls.Add(this.labelControl9);
			this.groupControlLimits.Controls.Add(this.labelControl10);
			resources.ApplyResources(this.groupControlLimits, "groupControlLimits");
			this.groupControlLimits.Name = "groupControlLimits";
			this.groupControlLimits.ShowCaption = false;
			// 
			// spinEditStepSize
			// 
			resources.ApplyResources(this.spinEditStepSize, "spinEditStepSize");
			this.spinEditStepSize.Name = "spinEditStepSize";
			this.spinEditStepSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditStepSize.Properties.EditValueChangedDelay = 300;
			this.spinEditStepSize.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.spinEditStepSize.Properties.Mask.EditMask = resources.GetString("spinEditStepSize.Properties.Mask.EditMask");
			this.spinEditStepSize.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditStepSize.Properties.Mask.UseMaskAsDisplayFormat")));
			this.spinEditStepSize.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.spinEditStepSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.spinEditStepSize.Properties.ValidateOnEnterKey = true;
			this.spinEditStepSize.EditValueChanged += new System.EventHandler(this.spinEditStepSize_EditValueChanged);
			// 
			// labelControlMax
			// 
			this.labelControlMax.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControlMax, "labelControlMax");
			this.labelControlMax.Name = "labelControlMax";
			// 
			// labelControlMin
			// 
			this.labelControlMin.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControlMin, "labelControlMin");
			this.labelControlMin.Name = "labelControlMin";
			// 
			// spinEditMaxLimit
			// 
			this.spinEditMaxLimit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", LORBELIX.Properties.Settings.Default, "Processing_Deviation_Clamping", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			resources.ApplyResources(this.spinEditMaxLimit, "spinEditMaxLimit");
			this.spinEditMaxLimit.Name = "spinEditMaxLimit";
			this.spinEditMaxLimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditMaxLimit.Properties.EditValueChangedDelay = 300;
			this.spinEditMaxLimit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.spinEditMaxLimit.Properties.Mask.EditMask = resources.GetString("spinEditMaxLimit.Properties.Mask.EditMask");
			this.spinEditMaxLimit.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditMaxLimit.Properties.Mask.UseMaskAsDisplayFormat")));
			this.spinEditMaxLimit.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.spinEditMaxLimit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.spinEditMaxLimit.Properties.ValidateOnEnterKey = true;
			// 
			// labelControl12
			// 
			this.labelControl12.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl12, "labelControl12");
			this.labelControl12.Name = "labelControl12";
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// labelControl7
			// 
			this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// labelControl9
			// 
			this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl9, "labelControl9");
			this.labelControl9.Name = "labelControl9";
			// 
			// labelControl10
			// 
			this.labelControl10.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.Name = "labelControl10";
			// 
			// groupControlNorminal
			// 
			this.groupControlNorminal.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlNorminal.Appearance.BackColor")));
			this.groupControlNorminal.Appearance.Options.UseBackColor = true;
			this.groupControlNorminal.Controls.Add(this.labelControl1);
			this.groupControlNorminal.Controls.Add(this.spinEditNorminalPositive);
			this.groupControlNorminal.Controls.Add(this.labelControl2);
			this.groupControlNorminal.Controls.Add(this.checkEditNorminalControl);
			this.groupControlNorminal.Controls.Add(this.labelControl3);
			this.groupControlNorminal.Controls.Add(this.spinEditNorminalNegative);
			this.groupControlNorminal.Controls.Add(this.labelControl4);
			resources.ApplyResources(this.groupControlNorminal, "groupControlNorminal");
			this.groupControlNorminal.Name = "groupControlNorminal";
			this.groupControlNorminal.ShowCaption = false;
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// spinEditNorminalPositive
			// 
			resources.ApplyResources(this.spinEditNorminalPositive, "spinEditNorminalPositive");
			this.spinEditNorminalPositive.Name = "spinEditNorminalPositive";
			this.spinEditNorminalPositive.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditNorminalPositive.Properties.EditValueChangedDelay = 300;
			this.spinEditNorminalPositive.Properties.Increment = new decimal(new int[] {
            25,
            0,
            0,
            196608});
			this.spinEditNorminalPositive.Properties.Mask.EditMask = resources.GetString("spinEditNorminalPositive.Properties.Mask.EditMask");
			this.spinEditNorminalPositive.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditNorminalPositive.Properties.Mask.UseMaskAsDisplayFormat")));
			this.spinEditNorminalPositive.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.spinEditNorminalPositive.Properties.ValidateOnEnterKey = true;
			this.spinEditNorminalPositive.EditValueChanged += new System.EventHandler(this.spinEditNorminalPositive_EditValueChanged);
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// checkEditNorminalControl
			// 
			resources.ApplyResources(this.checkEditNorminalControl, "checkEditNorminalControl");
			this.checkEditNorminalControl.Name = "checkEditNorminalControl";
			this.checkEditNorminalControl.Properties.Caption = resources.GetString("checkEditNorminalControl.Properties.Caption");
			this.checkEditNorminalControl.CheckedChanged += new System.EventHandler(this.checkEditNorminalControl_CheckedChanged);
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// spinEditNorminalNegative
			// 
			resources.ApplyResources(this.spinEditNorminalNegative, "spinEditNorminalNegative");
			this.spinEditNorminalNegative.Name = "spinEditNorminalNegative";
			this.spinEditNorminalNegative.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditNorminalNegative.Properties.EditValueChangedDelay = 300;
			this.spinEditNorminalNegative.Properties.Increment = new decimal(new int[] {
            25,
            0,
            0,
            196608});
			this.spinEditNorminalNegative.Properties.Mask.EditMask = resources.GetString("spinEditNorminalNegative.Properties.Mask.EditMask");
			this.spinEditNorminalNegative.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditNorminalNegative.Properties.Mask.UseMaskAsDisplayFormat")));
			this.spinEditNorminalNegative.Properties.MinValue = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.spinEditNorminalNegative.Properties.ValidateOnEnterKey = true;
			this.spinEditNorminalNegative.EditValueChanged += new System.EventHandler(this.spinEditNorminalNegative_EditValueChanged);
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// ScanAnalysisCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupControlScantoCompare);
			this.Controls.Add(this.groupControlExportDeviation);
			this.Controls.Add(this.groupControlDisplay);
			this.Controls.Add(this.limitsGroup);
			this.Controls.Add(this.referenceGroup);
			this.Name = "ScanAnalysisCtrl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.groupControlDisplay)).EndInit();
			this.groupControlDisplay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowReference.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlExportDeviation)).EndInit();
			this.groupControlExportDeviation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEditExportNominal.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditExportPointIDs.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.referenceGroup)).EndInit();
			this.referenceGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEditInvertSign.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditAlignBeforeDeviation.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDeviationType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlScantoCompare)).EndInit();
			this.groupControlScantoCompare.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEditDeleteScannedData.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditSaveLimits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStep.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.limitsGroup)).EndInit();
			this.limitsGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).EndInit();
			this.groupControlLimits.ResumeLayout(false);
			this.groupControlLimits.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStepSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMaxLimit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlNorminal)).EndInit();
			this.groupControlNorminal.ResumeLayout(false);
			this.groupControlNorminal.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditNorminalPositive.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditNorminalControl.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditNorminalNegative.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
