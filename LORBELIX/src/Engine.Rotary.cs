/*
 * Script-callable Engine methods for the rotary table, scene UI events and mesh post-processing.
 * Most wrap their work in a Tracker using block, build a job, run it through the shared
 * processingProgress and return the job's result. The rotary move, reset, align and
 * axis-calibration methods raise a calibration update after the job whether or not it succeeded.
 * Rotary360Scan alternates capture-only scans with rotation steps and processes every captured
 * group at the end. MeshClean and AutoHoleFill cache the selected or loaded groups, unload
 * everything, work on the files and reload the cached groups.
 */
namespace LORBELIX
{
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Timers;
  using System.Windows.Forms;
  using CommonUI;
  using DevExpress.XtraEditors;
  using global::Common;
  using PluggableScannerBase;
  using PluggableScannerBaseUI;
  using PluginRotaryInterface;

  [Obfuscation(
      ApplyToMembers = true, Exclude = true, StripAfterObfuscation = true)]
  static partial class Engine
  {
    #region Rotary
    [
    Category("Rotary"),
    Description("Instead of using any available rotary use one specified by ID. Set to null to revert to default behaviour."),
    Parameter("ID", "ID of the rotary table, usually one of the rututned by RotaryIDs().", "PluginRotaryWR::COM3"),
    RegisterScriptMethod
    ]
    public static void RotarySet(string ID)
    {
      // Only stores the ID on PluginManagerRotary; according to the description, null returns the
      // choice to the default.
      using (new Tracker(ID))
      PluginManagerRotary.rotaryIDSet = ID;
    }

    [
    Category("Rotary"),
    Description("Get a list of all available rotaries."),
    Returns("Autodetect all rotary tables and returns a list of rotary IDs."),
    RegisterScriptMethod
    ]
    public static List<string> RotaryIDs()
    {
      // The list comes straight from PluginManagerRotary; the Tracker only records the call.
      using (new Tracker())
      return PluginManagerRotary.rotaryIDs;
    }

    [
    Category("Rotary"),
    Returns("True if rotary is connected and number of motors."),
    RegisterScriptMethod
    ]
    public static bool GetNumMotors(out int motors)
    {
      // Passes the plugin manager's bool and out value through unchanged.
      using (new Tracker())
      return PluginManagerRotary.GetNumMotors(out motors);
    }

    [
    Category("Rotary"),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    Returns("True if rotary is connected and current position of the rotary in the form of steps."),
    RegisterScriptMethod
    ]
    public static bool RotaryGetCurrStep(int motor, out int step)
    {
      // The motor index is passed on without a range check in this method.
      using (new Tracker(motor))
      return PluginManagerRotary.GetCurrStep(motor, out step);
    }

    [
    Category("Rotary"),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    Returns("True if rotary is connected and current position of the rotary in the form of angle in degrees."),
    RegisterScriptMethod
    ]
    public static bool RotaryGetCurrAngle(int motor, out double angle)
    {
      using (new Tracker(motor))
      return PluginManagerRotary.GetCurrAngle(motor, out angle);
    }

    [
    Category("Rotary"),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    RegisterScriptMethod
    ]
    public static bool RotaryGetStepsPerTurn(int motor, out int steps)
    {
      using (new Tracker(motor))
      return PluginManagerRotary.GetStepsPerTurn(motor, out steps);
    }

    [
    Category("Rotary"),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    RegisterScriptMethod
    ]
    public static bool RotarySetStepsPerTurn(int motor, int steps)
    {
      // Unlike the movement methods, changing steps per turn raises no calibration update.
      using (new Tracker(motor, steps))
      return PluginManagerRotary.SetStepsPerTurn(motor, steps);
    }

    [
    Category("Rotary"),
    Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\""),
    Parameter("motor", "Axis number.", "1"),
    Description("Does a rotary alignment on the specified scanner. Note that a calibration board must first be placed on the rotary, facing the scanner."),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryAlignScanner(string scannerName, int motor, bool withCalibBoard)
    {
      // The Tracker records scanner name and motor, but not withCalibBoard.
      using (new Tracker(scannerName, motor))
      {
        Scanner scanner = ScannerManager.GetScannerByName(scannerName);
        if (scanner == null)
          return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

        // true selects alignment against the calibration board (ALIGNWITHTARGET); false selects
        // ALIGNWITHTAPE.
        RotaryJob.CONFIG config = 
            withCalibBoard ? RotaryJob.CONFIG.ALIGNWITHTARGET : RotaryJob.CONFIG.ALIGNWITHTAPE;
        RotaryJob rotaryJob = new RotaryJob(scanner, config, motor);
        processingProgress.perform(rotaryJob);

        // The update is raised even when the job failed, so listeners refresh in either case.
        EngineHandler.CallCalibrationUpdate(
        EngineHandler.CalibrationEventState.Updated | EngineHandler.CalibrationEventState.Scanner);
        return rotaryJob.result;
      }
    }

    [
    Category("Rotary"),
    Description("Resets the rotary position."),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryReset()
    {
      using (new Tracker())
      {
        // The parameterless RotaryJob is the reset configuration.
        RotaryJob resetRotaryJob = new RotaryJob();
        processingProgress.perform(resetRotaryJob);
        EngineHandler.CallCalibrationUpdate(
        EngineHandler.CalibrationEventState.Updated | EngineHandler.CalibrationEventState.Scanner);
        return resetRotaryJob.result;
      }
    }

    [
    Category("Rotary"),
    Description("Rotates the rotary."),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    Parameter("degrees", "The number of degrees to rotate the rotary.", "15"),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryRotate(int motor, float degrees)
    {
      using (new Tracker(motor, degrees))
      {
        // The float argument picks the degrees constructor; RotaryMove passes an int and gets the
        // steps one. For example, RotaryRotate(1, 15f) turns motor 1 by 15 degrees, while
        // RotaryMove(1, 150) moves it 150 steps.
        RotaryJob rotaryJob = new RotaryJob(degrees, motor);
        processingProgress.perform(rotaryJob);
        EngineHandler.CallCalibrationUpdate(
        EngineHandler.CalibrationEventState.Updated | EngineHandler.CalibrationEventState.Scanner);
        return rotaryJob.result;
      }
    }

    [
    Category("Rotary"),
    Description("Moves the rotary."),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    Parameter("steps", "The number of steps to move the rotary.", "150"),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryMove(int motor, int steps)
    {
      using (new Tracker(motor, steps))
      {
        RotaryJob rotaryJob = new RotaryJob(steps, motor);
        processingProgress.perform(rotaryJob);
        EngineHandler.CallCalibrationUpdate(
        EngineHandler.CalibrationEventState.Updated | EngineHandler.CalibrationEventState.Scanner);
        return rotaryJob.result;
      }
    }

    [
    Category("Rotary"),
    Description("Runs a 360-degree rotary scan."),
    Parameter("motor", "The rotary motor index (1-4).", "1"),
    Parameter("nScans", "The number of scans. Ideally, this should be a factor of 360.", "12"),
    Parameter("HDR", "Scan using HDR technology.", "false"),
    Returns("true if successful, false if unsuccessful, as well as a list of new scan group IDs."),
    RegisterScriptMethod
    ]
    public static bool Rotary360Scan(
        int motor, int nScans, bool HDR, out List<string> newGroups)
    {
      using (new Tracker(motor, nScans))
      {
        newGroups = new List<string>();

        // A zero or negative count returns false before any division, without calling
        // Report.Error.
        if (nScans <= 0)
          return false;

        // 12 scans give 30 degrees per step; a count that does not divide 360, such as 7, gives a
        // fractional step of about 51.43 degrees.
        float rotStep = 360f / nScans;

        // Video state is saved and video stopped on every scanner in scannerList, not only the
        // enabled ones, before the capture loop.
        foreach (Scanner scanner in ScannerManager.scannerList)
        {
          scanner.SaveVideoState();
          scanner.StopVideo();
        }

        // Make 'nScans' scans total
        for (int i = 1; i <= nScans; ++i)
        {
          // Each pass captures only (GenerateType.CAPTURE), which defers processing until all
          // angles are done. A rotation follows every scan, including the last, so 12 scans turn
          // the table 12 times for a full 360 degrees.
          List<string> scanGroups;
          if (HDR)
          {
            if (!ScanHDR(out scanGroups, GenerateType.CAPTURE) ||
            scanGroups.Count == 0)
              return
              Report.Error(
              Common.Resources.Errors.ScanFailed);
          }
          else
          {
            if (!Scan(out scanGroups, GenerateType.CAPTURE, false) ||
            scanGroups.Count == 0)
              return
              Report.Error(
              Common.Resources.Errors.ScanFailed);
          }

          // Rotate
          RotaryJob rotStepJob = new RotaryJob(rotStep, motor);
          // The step job runs synchronously through the progress sink; a failed rotation aborts
          // the whole scan with an error.
          processingProgress.perform(rotStepJob);
          if (!rotStepJob.result)
            return
            Report.Error(
            Common.Resources.Errors.RotaryCouldNotRotate);

          // A pass's groups are added only after both its scan and its rotation succeeded.
          newGroups.AddRange(scanGroups);
        }

        foreach (Scanner scanner in ScannerManager.scannerList)
        {
          scanner.RestoreVideoState();
        }

        // Now process
        if (
            !ProcessGroups(
                newGroups,
                (GenerateType)Properties.Settings.Default.Scanning_Generation_Type))
          return
          Report.Error(
          Common.Resources.Errors.ProcessingFail);

        return Report.Success();
      }
    }

    [
    Category("Rotary"),
    Description("Resets the rotary calibration."),
    Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\""),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryDeleteCalibration(string scannerName)
    {
      using (new Tracker(scannerName))
      {
        // A known scanner has its rotary calibration removed and listeners notified; an unknown
        // name is reported as an error.
        Scanner scanner = ScannerManager.GetScannerByName(scannerName);
        if (scanner != null)
        {
          scanner.DeleteRotaryCalibration();
          EngineHandler.CallCalibrationUpdate(
          EngineHandler.CalibrationEventState.Updated |
          EngineHandler.CalibrationEventState.Scanner);
          return true;
        }

        return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);
      }
    }

    [
    Category("Rotary"),
    Description("Capture images of the calibration board for rotary table calibration."),
    Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\""),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryCaptureCalibrationImage(string scannerName)
    {
      using (new Tracker(scannerName))
      {
        Scanner scanner = ScannerManager.GetScannerByName(scannerName);
        if (scanner == null)
          return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

        // RotaryJob built from a scanner alone is the image-capture configuration. No calibration
        // update is raised here; RotaryCalibrate raises it after turning the captured images into
        // a calibration.
        RotaryJob calibrateRotaryJob = new RotaryJob(scanner);
        processingProgress.perform(calibrateRotaryJob);
        return calibrateRotaryJob.result;
      }
    }

    [
    Category("Rotary"),
    Description(
        "Calibrate the rotary table using the available rotary calibration images."),
    Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\""),
    Parameter("axis", "The axis/motor to calibrate for.", "1"),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool RotaryCalibrate(string scannerName, int axis)
    {
      // The Tracker records only the scanner name, not the axis.
      using (new Tracker(scannerName))
      {
        Scanner scanner = ScannerManager.GetScannerByName(scannerName);
        if (scanner == null)
          return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

        RotaryJob calibrateAxisJob =
        new RotaryJob(scanner, RotaryJob.CONFIG.CALIBAXIS, axis);
        processingProgress.perform(calibrateAxisJob);
        EngineHandler.CallCalibrationUpdate(
        EngineHandler.CalibrationEventState.Updated | EngineHandler.CalibrationEventState.Scanner);
        return calibrateAxisJob.result;
      }
    }

    [
    Category("Rotary"),
    Description("Determines whether or not a rotary is connected."),
    Returns("true if a rotary is connected, false if a rotary is not connected."),
    RegisterScriptMethod
    ]
    public static bool IsRotaryConnected()
    {
      // No Tracker here; the call forwards straight to the plugin manager.
      return PluginManagerRotary.IsConnected();
    }

    [
    Category("Rotary"),
    Description("Determines whether or not a rotary is calibrated."),
    Returns("true if a rotary is calibrated, false if a rotary is not calibrated."),
    RegisterScriptMethod
    ]
    public static bool IsRotaryCalibrated(string scannerName)
    {
      using (new Tracker(scannerName))
      {
        Scanner scanner = ScannerManager.GetScannerByName(scannerName);
        if (scanner == null)
          return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

        // For an unknown scanner the method returns whatever Report.Error yields, not a
        // calibration state.
        return scanner.IsRotaryCalibrated();
      }
    }
    #endregion

    #region UI
    [
    Category("UI"),
    Description("Recenters the 3D scene."),
    RegisterScriptMethod
    ]
    public static void UI_Recenter()
    {
      using (new Tracker())
      {
        // Only raises the engine event; the recentering itself is done by whoever subscribes.
        EngineHandler.CallUI_Recenter();
      }
    }

    [
    Category("UI"),
    Description("Inverts the mesh selection."),
    RegisterScriptMethod
    ]
    public static void UI_InvertSelection()
    {
      using (new Tracker())
      {
        // Raises the engine event for subscribers, as UI_Recenter does.
        EngineHandler.CallUI_InvertSelection();
      }
    }
    #endregion UI

    #region Various
    [
    Category("Various"),
    Description(
        "Scale the scan in z direction as: z = z + k * abs(nz)"),
    Parameter("groupID", "a combined group ID", "\"10\""),
    Parameter("k", "Constant multiplier which is the max shift in millimeters.", "0.75"),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool TranslucencyCompensation(string groupID, float k)
    {
      using (new Tracker(groupID))
      {
        ScanGroup group = Project.getGroup(groupID);
        if (group == null)
          return Report.Error(Common.Resources.Errors.InvalidGroupID);

        // The group must exist and also be loaded before the registrator is called with k.
        if (!Project.isLoaded(groupID))
          return
          Report.Error(
          Common.Resources.Errors.GroupLoadRequired, groupID);

        Registrator.REG_TranslucencyCompensation(groupID, k);
        return true;
      }
    }

    [Category("Processing"),
    Description("Clean UP."),
    RegisterScriptMethod]
    public static bool MeshClean()
    {
      using (new Tracker())
      {
        // The selected or loaded groups are read first, then everything is unloaded so the
        // meshes can be rebuilt from their files on disk.
        List<string> newMeshes = Project.getSelectedOrLoadedGroups();
        UnloadAll();
        foreach (var gId in newMeshes)
        {
          var group = Project.getGroup(gId);
          // Groups that are missing or have no scans are skipped, and only the first scan's mesh
          // file is rebuilt.
          if (group != null && group.NumScans != 0)
          {
            var scan = group.listScans[0];
            // The settings are read inside the lambda, so their values are taken when the job runs
            // rather than when it is built.
            var job = new GenericJob<bool>(
                                           () =>
                                           Meshing.CC_MeshFromPointCloud(
                                               scan.MeshFileFullName,
                                               nSmooth: PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_Passes,
                                               nErode:
                                                   PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion,
                                               smallCompTol:
                                                   PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance,
                                               degTriTol:
                                                   PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol,
                                               decimation: PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan));
            processingProgress.perform(job, Common.Resources.Messages.UI_Processing, Common.Resources.Messages.UI_ProcessingScan);
          }
        }
        // The same cached IDs are reloaded, and true is returned whatever the individual mesh jobs
        // produced.
        LoadGroups(newMeshes);
        return true;
      }
    }

    [
       Category("Processing"),
       Description("Performs an auto holefill on the group id.  Must be a mesh that has been finalized"),
       Parameter("AutoFillValue", "The amount of automatic hole filling", "100"),
       Parameter("groupID", "a finalized group ID", "\"10\""),
       RegisterScriptMethod
       ,Returns("true if successful, false if unsuccessful")]
    public static bool AutoHoleFill(string groupID, int fillValue)
    {
      using (new Tracker(groupID))
      {
        var meshes = Project.getSelectedOrLoadedGroups();    // cache the meshes

        UnloadAll();
        // The flag is switched on only for loading this group, since init otherwise forces it
        // false. Both exit paths restore the old value and reload the cached groups.
        var loadHEOld = Properties.Settings.Default._Project_LoadHEMesh;
        Properties.Settings.Default._Project_LoadHEMesh = true;
        if (!LoadGroup(groupID))
        {
          Properties.Settings.Default._Project_LoadHEMesh = loadHEOld;
          LoadGroups(meshes);
          return false;
        }

        // fillValue is set as the hole-fill tolerance before the fill job runs.
        HoleFillCtrl.HF_SetTol(fillValue);

        var job = new GenericJob<int>(() => HoleFillCtrl.HF_AutoFill());
        processingProgress.perform(job);
        EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.Group);
        // The group is saved before unloading so the filled result is kept on disk when the cached
        // groups are reloaded.
        SaveGroup(groupID);
        UnloadAll();
        Properties.Settings.Default._Project_LoadHEMesh = loadHEOld;     // restore
        LoadGroups(meshes);
        // The result is read through the JobBase type, so the method returns JobBase's result
        // rather than the int that HF_AutoFill produces.
        return ((JobBase)job).result;
      }
    }

    [
    Category("Processing"), 
    Description("Fast ICP all selected."),
    RegisterScriptMethod
    ]
    public static bool AlignFastICP(string calibDir)
    {
      // The conversion happens before the Tracker, so the converted directory is what gets tracked
      // and passed to the job.
      calibDir = calibDir.FromUtf8();

      using (new Tracker(calibDir))
      {
        var groupIDs = Project.getGroups(Project.SelectionFlags.SelectedOnly);
        // FastICP is forced on only for this job and the previous value is restored after it;
        // repeatAlign is also enabled for the run.
        bool oldval = Properties.Settings.Default.Processing_Alignment_FastICP;
        Properties.Settings.Default.Processing_Alignment_FastICP = true;

        var alignJob = new AlignJob(AlignType.ICP, groupIDs);
        alignJob.calibDir = calibDir;
        alignJob.repeatAlign = true;
        processingProgress.perform(alignJob);
        Properties.Settings.Default.Processing_Alignment_FastICP = oldval;
        EngineHandler.CallProjectUpdate();
        return alignJob.result;
      }
    }

    [
    Category("Various"), 
    Description("Gets the memory usage of FlexScan3D."),
    Returns("private memory usage of FlexScan3D, in bytes"),
    RegisterScriptMethod
    ]
    public static long GetMemoryUsage()
    {
      // Reports the current process's private memory size in bytes.
      return System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64;
    }

    [
    Category("General"), 
    Description("Display a string in the status bar and/or the log file."),
    RegisterScriptMethod
    ]
    public static void DisplayString(string text)
    {
      // Passes the text to Common.Report.Info, which per the description shows it in the status
      // bar and/or log.
      Common.Report.Info(text);
    }
    #endregion Various
  }
}
