/*
 * Turns menu-level commands into guarded calls on Project and Engine, and adds a dialog that lists
 * license details. The commands cover combining, uncombining, finalizing and decimating groups,
 * undoing or copying alignment, adding, exporting and rotary-calibrating scanners, and managing
 * projects and groups. Most commands follow one path: read the selected group IDs from Project,
 * check counts or group kinds and return the result of Report.Error on a bad selection, ask the
 * user through a modal dialog, call Engine, then call EngineHandler.CallProjectUpdate so views
 * refresh. The Check*Modified helpers are the shared save-prompt gate: they return false only when
 * the user cancels, and callers stop on false before unloading or replacing data. Project control
 * layout changes are broadcast through a static event whose handlers can veto them.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using PluggableScannerBase;
using Common;
using Common.Resources;
using static Common.Utility;
using LuaInterface;
using LORBELIX.Properties;

namespace LORBELIX {
  [System.Reflection.Obfuscation(ApplyToMembers=true, Exclude=true, StripAfterObfuscation=true)]
  static internal class UI {

    /// <summary>
    /// Uses an `as` cast, so the getter yields null when the shared form is not an FS3DMainW.
    /// </summary>
    internal static FS3DMainW AppForm {
      get { return CommonUI.UIUtility.AppForm as FS3DMainW; }
      set { CommonUI.UIUtility.AppForm = value; }
    }

    internal static bool Exists {
      get { return AppMonitor.UIExists(); }
    }

    #region LiveView
    /// <summary>
    /// The empty catch swallows any exception, including a null AppForm before the main window
    /// exists, so the live-view toggles do nothing instead of throwing.
    /// </summary>
    internal static void ShowAllLiveView() {
      try { AppForm.mainCtrl.hardwareCtrl.ShowAllPanels(); } catch { }
    }

    internal static void ShowFirstLiveView() {
      try { AppForm.mainCtrl.hardwareCtrl.ShowFirstScanner(); } catch { }
    }

    internal static void HideAllLiveView() {
      try { AppForm.mainCtrl.hardwareCtrl.HideAllPanels(); } catch { }
    }
    #endregion

    /// <summary>
    /// Needs at least two groups that are both loaded and selected, and chooses between two
    /// alignment paths depending on whether the groups contain points. On success the combined
    /// group becomes the selection.
    /// </summary>
    public static bool Combine() {
      List<string> groupIDList = Project.getGroups(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.SelectedOnly);

      // For example, a single selected group gives Count 1 and the combine stops with an error.
      if ( groupIDList.Count < 2 )
        return Report.Error(Errors.Combine_SelectMinimumGroups);

      if (!Project.isContainingPoints(groupIDList)) {
        // The all-scans check applies only when both keep-overlapping and voxel-grid combine are
        // off. The first group that fails is the one named in the error.
        if ( !Settings.Default.Processing_Combine_KeepOverlappingData && !Settings.Default.Processing_Combine_EnableVoxelGridCombine )
          foreach ( string groupID in groupIDList )
            if ( !Project.isAllScans(groupID) )
              return Report.Error(string.Format(Errors.Combine_NoFinalizedImportedScans, Project.@alias(groupID)));

        var alignType = (AlignType)Settings.Default.Processing_Combine_AlignmentType;
        // The && short-circuits, so FineAlign runs only for FINE_ICP, and any other alignment type
        // skips straight to combining.
        if ( alignType == AlignType.FINE_ICP && !Engine.FineAlign(groupIDList, (int)alignType) )
          return Report.Error(Errors.UI_FineAlignmentFailed);
      }
      else {
        var alignType = (AlignType)Settings.Default.Processing_Combine_AlignmentType;
        // For groups with points, fine alignment goes through Engine.Align with null rather than
        // with the group list.
        if (alignType == AlignType.FINE_ICP && !Engine.Align(null))
          return Report.Error(Errors.UI_FineAlignmentFailed);
      }

      string groupIDCombined;
      // The combined group's ID comes back through the out parameter. On failure this returns
      // false without adding an error report of its own.
      if ( !Engine.Combine(groupIDList, out groupIDCombined) )
        return false;

      // The combined group is selected before the update so the refreshed views show it.
      Project.select(groupIDCombined);
      EngineHandler.CallProjectUpdate();
      return true;
    }

    public static bool UnCombine() {
      // Only Yes proceeds; No and Cancel both return false.
      if ( CommonUI.LORBELIXMsg.ShowYesNoCancel(Messages.Combine_UncombinePrompt) != System.Windows.Forms.DialogResult.Yes )
        return false;

      List<string> groupIDList = Project.getSelectedGroups();
      if ( groupIDList.Count == 0 )
        return Report.Error(Errors.Combine_SelectScansForUncombine);

      var group = default(ScanGroup);
      // A single group with exactly one scan aborts the whole uncombine before anything is
      // unloaded. Null groups are skipped.
      foreach (string t in groupIDList) {
        group = Project.getGroup(t);
        if ( group != null && group.NumScans == 1 )
          return Report.Error(string.Format(Errors.Combine_UncombineSingleScanFail, group.@alias));
      }

      // The save prompt runs while the groups are still loaded, before UnloadGroups, so the user
      // can keep their edits.
      if ( !CheckGroupsModified(groupIDList) )
        return false;

      // Every group is unloaded first, then each one is uncombined. The result of each UnCombine
      // call is not checked.
      Engine.UnloadGroups(groupIDList);
      foreach ( var groupID in groupIDList )
        Engine.UnCombine(groupID);

      return true;
    }

    /// <summary>
    /// Decides whether FinalizeForm shows its full options and whether smoothing is disabled, then
    /// finalizes, optionally smooths and decimates, and saves the merged groups.
    /// </summary>
    public static bool FinalizeSelected() {
      List<string> groupIDList = Project.getSelectedGroups();
      if ( groupIDList.Count == 0 )
        return Report.Error(Errors.Finalize_SelectScans);

      var showFullForm = false;
      var smoothingDisabled = false;
      var group = default(ScanGroup);
      // Stops at the first group that is either an Overlapping or PointCloud combine (full form)
      // or a points group (full form with smoothing disabled). The combine-type test comes first,
      // so an overlapping group that also has points leaves smoothing enabled.
      foreach (string t in groupIDList) {
        group = Project.getGroup(t);
        if (group != null) {
          if ( group.combineType == ScanGroup.CombineType.Overlapping || group.combineType == ScanGroup.CombineType.PointCloud ) {
            showFullForm = true;
            break; //from loop
          }
          if ( Project.isPoints(t) ) {
            showFullForm = true;
            smoothingDisabled = true;
            break;
          }
        }
      }

      // The second pass runs only if the first found nothing: any group that is not all scans
      // forces the full form.
      if ( !showFullForm ) {
        foreach (string groupID in groupIDList) {
          if ( !Project.isAllScans(groupID) ) {
            showFullForm = true;
            break; //from loop
          }
        }
      }

      var form = new FinalizeForm(showFullForm, smoothingDisabled, false);
      if ( form.ShowDialog() != System.Windows.Forms.DialogResult.OK )
        return false;

      // The list is read again after the dialog and limited to loaded groups, so Finalize uses the
      // selection as it stands once the dialog closes.
      groupIDList = Project.getSelectedLoadedGroups();

      List<string> mergedGroupIDList;
      if ( !Engine.Finalize(groupIDList, out mergedGroupIDList) )
        return false;
      var mergedGroup = Project.getGroup(mergedGroupIDList[0]);

      // The smoothing setting is both the switch (greater than 0) and the value passed to
      // Engine.Smooth. Groups are saved after each step, so a later failure still leaves the
      // smoothed result on disk.
      if ( Settings.Default.Processing_Merging_Smooth > 0 ) {
        if ( !Engine.Smooth(mergedGroupIDList, Settings.Default.Processing_Merging_Smooth) )
          return false;
        Project.saveGroups(mergedGroupIDList);
      }

      if ( Settings.Default.Processing_MeshDecimationEnabled ) {
        if ( !Engine.Decimate(mergedGroupIDList) )
          return false;
        Project.saveGroups(mergedGroupIDList);
      }

      EngineHandler.CallProjectUpdate();

      return true;
    }

    /// <summary>
    /// Decimates only single-scan groups. For example, with A (1 scan) and B (3 scans) selected, B
    /// gets a warning and only A is decimated.
    /// </summary>
    public static bool Decimate() {
      List<string> groupIDList = Project.getSelectedGroups();


      // Filter groups with multiple scans
      var _groupIDList = new List<string>();
      foreach ( var groupID in groupIDList ) {
        var group = Project.getGroup(groupID);
        if (group != null)
        {
            if (group.NumScans != 1)
            {
                Report.Warning(string.Format(Errors.Decimate_GroupScanFail, group.@alias));
            }
            else
            {
                _groupIDList.Add(groupID);
            }
        }
      }
      groupIDList = _groupIDList;

      // Reached when every selected group was filtered out or none were selected.
      if ( groupIDList.Count == 0 )
        return Report.Error(Errors.Decimate_FailCheckStatus);

      if (!CheckGroupsModified(groupIDList))
        return false;

      // Groups are unloaded only after the save prompt, so any unsaved edits have been offered for
      // saving first.
      foreach ( var groupID in groupIDList )
        Project.unloadGroup(groupID);

      // This is the same list object, not a copy; Decimate and saveGroups work on the filtered
      // groups.
      var simplifiedGroupIDList = groupIDList;
      if ( !Engine.Decimate(simplifiedGroupIDList) )
        return false;
      Project.saveGroups(simplifiedGroupIDList);

      // The order matters: rebuild the groups, reselect the decimated ones, then signal that
      // alignment is invalidated.
      EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.RebuildGroups);
      Project.setSelectedGroups(simplifiedGroupIDList);
      EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.AlignmentInvalidated);
      return true;
    }

    public static void UndoAlignSelected() {
      List<string> groupIDList = Project.getSelectedGroups();

      foreach ( var groupID in groupIDList ) {
        // Unloaded groups are skipped. A loaded group is unlocked before its alignment is undone.
        if ( Project.isLoaded(groupID) ) {
          Project.unlock(groupID);
          Registrator.REG_UndoAlign(groupID);          
        }
      }
      EngineHandler.CallProjectUpdate();
    }

    /// <summary>
    /// Copies the transform of the last aligned group onto each selected group that is loaded and
    /// unlocked. It fails only when no group has been aligned yet.
    /// </summary>
    public static bool copyLastAlignSelected() {
      string lastAlignedGroup = Project.lastAlignedGroup;
      if (lastAlignedGroup == null)
        return Report.Error(Errors.Alignment_LastScanNotAvailable);
      List<string> groupIDList = Project.getSelectedGroups();
      foreach (string str in groupIDList) {
        if ( Project.isLoaded(str) && !Project.isLocked(str) )
          Project.copyGroupTransform(lastAlignedGroup, str);
      }
      EngineHandler.CallProjectUpdate();
      return true;
    }

    #region Calibration I/O
    /// <summary>
    /// Integer codes for calibration image status: 0 unknown, 1 bad, 2 good.
    /// </summary>
    internal static class CalibrationImageIcon {
      internal const int Unknown = 0;
      internal const int Bad = 1;
      internal const int Good = 2;
    }

    internal static bool AddScanner() {
      var form = new ScannerNew();
      form.ShowDialog();

      // The result is read from form.DialogResult after the modal dialog closes, not from the
      // return value of ShowDialog.
      return form.DialogResult == System.Windows.Forms.DialogResult.OK;
    }

    /// <summary>
    /// Returns false with no message when the scanner ID is unknown or the user cancels the save
    /// dialog.
    /// </summary>
    internal static bool ExportScanner(string scannerID) {
      var scanner = ScannerManager.GetScannerByID(scannerID);
      if ( scanner == null )
        return false;

      var dialog = new System.Windows.Forms.SaveFileDialog();
      dialog.CheckPathExists = true;
      dialog.AddExtension = true;
      dialog.Filter = Messages.Calibration_ExportFilter;
      dialog.InitialDirectory = Paths.ExportScanner;
      dialog.OverwritePrompt = true;
      dialog.RestoreDirectory = true;
      dialog.FileName = scanner.ScannerName;

      if ( dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK )
        return false;

      // The chosen directory is remembered and settings are saved before the export, so the
      // directory is kept even if the export fails.
      Paths.ExportScanner = Path.GetDirectoryName(dialog.FileName);
      LORBELIX.Properties.ApplicationSettings.Save();

      return Engine.ExportScanner(scanner.ScannerName, dialog.FileName, Settings.Default.Calibrating_Export_PreserveImages);
    }

    /// <summary>
    /// Returns false without a message when no scanner is connected. A calibMethod of -1 means
    /// cancelled, 1 means the visual method, and any other value runs without visualization.
    /// </summary>
    internal static bool CalibrateRotary() {
      bool visualize = false;

      // make sure scanner connected
      if(ScannerManager.NumScanners == 0) 
        return false;

      // get calibration method selection from user
      RotaryCalibrationForm calibrationMethodSelectionForm = new RotaryCalibrationForm();
      calibrationMethodSelectionForm.ShowDialog();
      int calibMethod = calibrationMethodSelectionForm.calibMethod;
      if (calibMethod == -1) // cancelled
        return false;
      visualize = calibMethod == 1; // Visual Method

      var scanner = ScannerManager.GetFirstScanner();
      // Only the first scanner is calibrated, and it must already have a scanner calibration.
      if ( !scanner.IsCalibrated() ) {
        Report.Error(string.Format(Errors.Calibration_CalibrationRequired, scanner.ScannerName));
        return false;
      }

      // The old rotary calibration is deleted before any axis is aligned, so a failed run does not
      // leave the previous calibration in place.
      Engine.RotaryDeleteCalibration(scanner.ScannerName);

      bool allResult = true;
      // Axes are numbered from 1. With Rotary_CalibrationNumAxis set to 2, axes 1 and 2 are
      // aligned, and allResult turns false if either fails. The loop still runs every axis after a
      // failure.
      for(int i=0; i < Settings.Default.Rotary_CalibrationNumAxis; i++) {
        bool result = Engine.RotaryAlignScanner(scanner.ScannerName, i+1, visualize);
        allResult &= result;
        string msg = result ? Messages.RotaryCalibrationSuccess : Errors.RotaryCalibrationFailed;
        // In visual mode each axis result offers to open the rotary images; otherwise a plain OK
        // message is shown.
        if ( visualize ) {
          msg += Environment.NewLine + Environment.NewLine + Messages.RotaryCalibrationViewImages;
          if ( CommonUI.LORBELIXMsg.ShowYesNo(msg) == System.Windows.Forms.DialogResult.Yes ) {
            var details = new ScannerDetail();
            details.ShowRotaryImages(scanner);
            details.ShowDialog();
          }
        }
        else
          CommonUI.LORBELIXMsg.ShowOK(msg);
      }

      return allResult;
    }
    #endregion


    public class CalibrationControlEventArgs : EventArgs {
      public bool Cancel;
    }

    [Flags]
    public enum ProjectControlLayoutFlags {
      None          = 0,
      ShowScanList  = 1
    }

    /// <summary>
    /// IsScanListVisible is true only when the ShowScanList bit is set; for example, None gives
    /// false.
    /// </summary>
    public class ProjectControlEventArgs : EventArgs {
      public readonly bool IsScanListVisible;
      public bool Cancel;
      public ProjectControlEventArgs(ProjectControlLayoutFlags layoutFlags) {
        IsScanListVisible = (layoutFlags & ProjectControlLayoutFlags.ShowScanList) == ProjectControlLayoutFlags.ShowScanList;
      }
    }

    #region Project I/O
    internal delegate void ProjectControlEventHandler(Type t, ProjectControlEventArgs eventArgs);
    static private event ProjectControlEventHandler projectControlChanged;
    internal static event ProjectControlEventHandler ProjectControlChanged {
      add { projectControlChanged += value; }
      remove { projectControlChanged -= value; }
    }

    /// <summary>
    /// Returns true when there are no subscribers. All handlers share one args object and run in
    /// order, so Cancel ends up as whatever the last handler to set it left, and any true value
    /// makes this return false.
    /// </summary>
    internal static bool SetProjectControl(Type t, ProjectControlLayoutFlags layoutFlags) {
      if ( projectControlChanged != null ) {
        var eventArgs = new ProjectControlEventArgs(layoutFlags);
        projectControlChanged(t, eventArgs);
        return !eventArgs.Cancel;
      }
      return true;
    }

    internal static bool NewProject() {
      // The save prompt runs first; cancelling it stops the new project before the form opens.
      if ( !CheckProjectModified() )
        return false;

      var form = new ProjectNew();
      if ( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
        return true;
      return false;
    }

    internal static bool LoadProject() {
      if ( !CheckProjectModified() )
        return false;

      var form = new ProjectOpen();
      if ( form.ShowOpenDialog() == System.Windows.Forms.DialogResult.OK )
        return true;
      return false;
    }

    internal static bool CloseProject() {
      if ( !CheckProjectModified() )
        return false;
      return Engine.CloseProject();
    }

    internal static bool DeleteProject() {
      if ( !CheckProjectModified() )
        return false;

      var form = new ProjectOpen();
      if ( form.ShowDeleteDialog() == System.Windows.Forms.DialogResult.OK )
        return true;
      return false;
    }

    /// <summary>
    /// No save prompt is shown here, unlike new, open, close and delete.
    /// </summary>
    internal static bool ImportProject() {
      var fileDialog = new System.Windows.Forms.OpenFileDialog();
      if ( fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
        var form = new ProjectNew();
        form.ImportFile = fileDialog.FileName;
        if ( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
          return true;
      }
      return false;
    }

    internal static bool ExportProject() {
      return false;
    }

    /// <summary>
    /// Returns true when nothing is edited. Yes saves the project; No saves nothing. Both clear
    /// renderEntityEdited and return true, and only Cancel returns false.
    /// </summary>
    internal static bool CheckProjectModified() {
      if ( !Project.isAnyEdited() )
        return true;

      System.Windows.Forms.DialogResult result = CommonUI.LORBELIXMsg.ShowYesNoCancel(AppForm, Messages.SaveProjectPrompt);
      if ( result == System.Windows.Forms.DialogResult.Cancel )
        return false;

      if ( result == System.Windows.Forms.DialogResult.Yes )
        Engine.SaveProject();
      Project.renderEntityEdited = false;
      return true;
    }

    /// <summary>
    /// Same prompt as for the whole project, but Yes saves only this group, and the render-entity
    /// flag is left alone.
    /// </summary>
    internal static bool CheckGroupModified(string groupID) {
      if ( !Project.isEdited(groupID) )
        return true;

      System.Windows.Forms.DialogResult result = CommonUI.LORBELIXMsg.ShowYesNoCancel(AppForm, Messages.SaveProjectPrompt);
      if ( result == System.Windows.Forms.DialogResult.Cancel )
        return false;

      if ( result == System.Windows.Forms.DialogResult.Yes )
        Engine.SaveGroup(groupID);
      return true;
    }

    /// <summary>
    /// Shows one prompt if any group in the list is edited. Yes saves every group in the list,
    /// including the unedited ones.
    /// </summary>
    internal static bool CheckGroupsModified(List<string> groupIDList) {
      bool isEdited = false;
      foreach (string t in groupIDList)
          isEdited |= Project.isEdited(t);
      if ( !isEdited )
        return true;

      System.Windows.Forms.DialogResult result = CommonUI.LORBELIXMsg.ShowYesNoCancel(AppForm, Messages.SaveProjectPrompt);

      if ( result == System.Windows.Forms.DialogResult.Cancel )
        return false;

      if ( result == System.Windows.Forms.DialogResult.Yes )
        Engine.SaveGroups(groupIDList);
      return true;
    }

    /// <summary>
    /// <para>Rename the single selected, active scan. If more than one is selected, an error is reported.</para>
    /// <para>If a group rename request is cancelled, a false value is NOT SET since it is not an error.</para>
    /// </summary>
    /// <returns>
    /// <c>true</c> if
    /// <description>group was renamed OR</description>
    /// <description>group rename was cancelled by user by pressing the cancel button</description>
    /// otherwise | <c>false</c> if
    /// <description>multiple groups were selected</description>
    /// <description>no group was selected</description>
    /// </returns>
    internal static bool RenameSelectedGroup() {
      using ( new Tracker() ) {
        var groupIDs = Project.getSelectedGroups();
        if ( groupIDs.Count != 1 )
          return Report.Error(Messages.SelectSingleGroup);

        string groupID = groupIDs[0];
        var group = Project.getGroup(groupID);
        if (group == null)
          return false;

        // A null result from the popup means the user cancelled, which counts as success here.
        string newAlias = TextInput.Popup(Messages.UI_Rename, string.Format(Messages.UI_RenameScanPrompt, group.@alias), group.@alias);
        if ( newAlias == null )
          return true;

        if ( !Engine.SetGroupAlias(groupID, newAlias) )
          return false;

        return true;
      }
    }

    internal static void DeleteSelectedGroups() {
      using ( new Tracker() ) {
        if (CommonUI.LORBELIXMsg.ShowYesNo(UI.AppForm, Messages.UI_DeleteSelectedScansPrompt) != System.Windows.Forms.DialogResult.Yes)
          return;

        try {
          // The finally block restores the cursor even if the delete throws.
          AppForm.Cursor = System.Windows.Forms.Cursors.AppStarting;
          Engine.DeleteSelectedGroups();
        } finally {
          AppForm.Cursor = System.Windows.Forms.Cursors.Default;
        }
      }
    }

    internal static void DeleteAllGroups() {
      using ( new Tracker() ) {
        if ( CommonUI.LORBELIXMsg.ShowYesNo(AppForm, Messages.UI_DeleteAllGroupsPrompt) != System.Windows.Forms.DialogResult.Yes )
          return;

        try {
          // The finally block restores the cursor even if the delete throws.
          AppForm.Cursor = System.Windows.Forms.Cursors.AppStarting;
          Engine.DeleteAllGroups();
        } finally {
          AppForm.Cursor = System.Windows.Forms.Cursors.Default;
        }
      }
    }
    #endregion

    #region Scan View
    internal static void ViewScanImages() {
      // Uses Engine's selection rather than Project's, and needs exactly one group. ScanDetail is
      // shown through ShowGroup, not as a modal dialog.
      var groupIDs = Engine.GetSelectedGroups();
      if ( groupIDs.Count == 0 ) {
        Report.Error(Errors.NoScansSelected);
        return;
      }
      if ( groupIDs.Count > 1 ) {
        Report.Error(Messages.SelectSingleGroup);
        return;
      }

      var form = new ScanDetail();
      form.ShowGroup(groupIDs[0]);
    }
    #endregion

    #region Lorbelix
    /// <summary>
    /// Checks both the render entity flag and every loaded group's edit state. No reloads the
    /// render entity from the project directory and pushes it to the controller, which discards
    /// in-memory render changes; group edits are not reverted. Yes saves the render entity and then
    /// all loaded groups.
    /// </summary>
    internal static bool CheckEntityChangesForSave() {
      var groupIDList = Project.getLoadedGroups();
      bool rendererModified = Project.renderEntityEdited;
      bool groupModified = false;
      foreach (string t in groupIDList)
          groupModified |= Project.isEdited(t);

      if ( !rendererModified && !groupModified )
        return true;

      System.Windows.Forms.DialogResult result = CommonUI.LORBELIXMsg.ShowYesNoCancel(AppForm, Messages.SaveProjectRenderEntity);
      if ( result == System.Windows.Forms.DialogResult.Cancel )
        return false;

      if ( result == System.Windows.Forms.DialogResult.No ) {
        Project.renderEntity.ClearAll();
        Project.renderEntity.LoadRenderEntity(Project.Dir);
        Project.LoadedRenderEntityToController();
        return true;
      }

      if ( result == System.Windows.Forms.DialogResult.Yes ) {
        Project.saveRenderEntity();
        Engine.SaveGroups(groupIDList);
      }

      return true;
    }
    #endregion
  }

  /// <summary>
  /// Modal dialog that lists the executing assembly's name and version, the license name and key,
  /// the expiry date for timed licenses, and one line per licensed feature.
  /// </summary>
  public class Details : CommonUI.IconnedForm {
    private IContainer components;
    private DevExpress.XtraEditors.SimpleButton buttonUpgradeLicense;
    private DevExpress.XtraEditors.SimpleButton buttonOK;
    private DevExpress.XtraEditors.MemoEdit licenseDetails;

    public Details() {
      InitializeComponent();
      // The font is scaled after InitializeComponent because the layout code sets it from
      // resources and turns auto-scaling off.
      this.licenseDetails.Properties.Appearance.Font = (Font)CommonUI.UIUtility.ScaleFontToDPI(this.licenseDetails.Properties.Appearance.Font);
      var texts = new List<string>();
      texts.Add(string.Format("{0} {1}{2}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version, Environment.NewLine));
      texts.Add(string.Format(Messages.UI_Name, Melraria.UnifiedLicense.name));
      texts.Add(string.Format(Messages.UI_ID, Melraria.UnifiedLicense.key));
      if ( Licensing.IsTimed() ) {
        texts.Add("Timed:" + string.Format(Messages.UI_ExpiryDate, Melraria.UnifiedLicense.expiryDate.ToLongDateString()));
      }
      // The blank line separates the identity lines from the feature list.
      texts.Add("");
      if ( Licensing.AllowAdvance ) texts.Add(string.Format(Messages.UI_NumAdvanceScanners, Licensing.NumAdvanceScanners));
      if ( Licensing.AllowHDI ) texts.Add(Messages.UI_HDI);
      if ( Licensing.AllowRotary ) texts.Add(Messages.UI_RotaryTables);
      if ( Licensing.AllowMarkers ) texts.Add(Messages.UI_Photogrammetry);
      if ( Licensing.AllowDeviation ) texts.Add(Messages.UI_DeviationAnalysis);
      if ( Licensing.AllowScanExport ) texts.Add(Messages.UI_ExportingScans);
      licenseDetails.Lines = texts.ToArray();
    }

    private void buttonUpgradeLicense_Click(object sender, EventArgs e) {
      // The dialog closes before the activation form opens. A successful activation only reports
      // that a restart is needed.
      Close();
      if ( LicenseForm.ShowActivationForm(true) ) {
        Report.Success(Messages.UpgradeLicenseRestartRequired);
      }
    }

    private void buttonOK_Click(object sender, EventArgs e) {
      Close();
    }

    /// <summary>
    /// Disposes the component container only on explicit disposal, not when the finalizer runs.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if ( disposing && components != null )
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls from the Details resources. The memo is read-only and cannot take focus,
    /// the border is fixed, and AutoScaleMode is None, so DPI scaling depends on the constructor's
    /// font scaling.
    /// </summary>
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Details));
      this.buttonUpgradeLicense = new DevExpress.XtraEditors.SimpleButton();
      this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
      this.licenseDetails = new DevExpress.XtraEditors.MemoEdit();
      ((ISupportInitialize)(this.licenseDetails.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonUpgradeLicense
      // 
      resources.ApplyResources(this.buttonUpgradeLicense, "buttonUpgradeLicense");
      this.buttonUpgradeLicense.Appearance.Options.UseTextOptions = true;
      this.buttonUpgradeLicense.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.buttonUpgradeLicense.Name = "buttonUpgradeLicense";
      this.buttonUpgradeLicense.Click += new EventHandler(this.buttonUpgradeLicense_Click);
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
      // 
      // licenseDetails
      // 
      resources.ApplyResources(this.licenseDetails, "licenseDetails");
      this.licenseDetails.Name = "licenseDetails";
      this.licenseDetails.Properties.AllowFocused = false;
      this.licenseDetails.Properties.Appearance.Font = (Font)resources.GetObject("licenseDetails.Properties.Appearance.Font");
      this.licenseDetails.Properties.Appearance.Options.UseFont = true;
      this.licenseDetails.Properties.ReadOnly = true;
      // 
      // Details
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.licenseDetails);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonUpgradeLicense);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "Details";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      ((ISupportInitialize)(this.licenseDetails.Properties)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
