/*
 * Starts up and shuts down the engine and handles group capture. init builds a progress sink only
 * when given a form and starts GDI+. It then loops on the license check until it passes or the
 * user gives up. Next it brings up status, the scanner and rotary plugin managers, settings, the
 * scan managers and the last project, and registers scripts. It wires the engine events and starts
 * IPC only at the end. ShutDown tears the same parts down in a fixed order. CaptureGroup runs a
 * ScanJob either directly or through the shared progress sink, and the two converters map between
 * the engine and plugin GenerateType enums.
 */
namespace LORBELIX
{
  using System;
  using System.Diagnostics;
  using System.Drawing;
  using System.Linq;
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
      ApplyToMembers = true,
      Exclude = true,
      StripAfterObfuscation = true)]
  static partial class Engine
  {
    /// <summary>
    /// Forwards to Common.Utility.ProcessingProgress, so the Engine and other code share one
    /// progress object. init assigns it only when given a form, yet several Engine methods call
    /// perform on it.
    /// </summary>
    public static IProcessingProgress processingProgress
    {
      get { return Common.Utility.ProcessingProgress; }
      set { Common.Utility.ProcessingProgress = value; }
    }

    public static bool uiExists()
    {
      return Common.Utility.AppMonitor.UIExists();
    }

    public static bool init(Form appForm)
    {
      // A null form means no progress object is created here, and the UI plugin manager is skipped
      // further down.
      if (appForm != null)
        processingProgress = new ProcessingProgress();

      #region Setup
      InitGDIPlus();

      // Check License
      string licenseResult = "";
      // On success the loop breaks. For concurrent-use or server-connection errors the user is
      // first offered Retry; on Cancel, or for any other error, the message is shown and the
      // activation form offered. Only declining activation returns false, and then none of the
      // later setup runs.
      while (true)
      {
        licenseResult = Licensing.Init(Config.AllowUI);
        if (licenseResult.Equals(Melraria.LicenseResultMessage.Success))
        {
          break;
        }
        else
        {
          if (licenseResult.Equals(Melraria.LicenseResultMessage.ExceedConcurrentUseLimit)
              || licenseResult.Equals(Melraria.LicenseResultMessage.ErrorConnectingServer))
          {
            DialogResult result = LORBELIXMsg.ShowRetryCancel(
                string.Format("{0}.\nDo you want to retry?", licenseResult));
            if (result == DialogResult.Retry)
              continue;
          }

          LORBELIXMsg.ShowOK(licenseResult);
          if (LicenseForm.ShowActivationForm(false))
            continue;

          return false;
        }
      }

      Status.Init();
      PluginManager.Init(Paths.ScannerPluginPath);
      if (appForm != null)
        PluginManagerUI.Init(Paths.ScannerPluginPath);
      PluginManagerRotary.Init(Paths.RotaryPluginPath);

      // Settings are built and upgraded before SetupConfiguration, and the three flags below are
      // forced false after that, so their stored values are overridden on every start.
      Properties.ApplicationSettings.Build();
      Properties.ApplicationSettings.Upgrade();
      SetupConfiguration();
      Properties.Settings.Default._Project_LoadHEMesh = false;
      Properties.Settings.Default._D3DRenderTuningPoints = false;
      Properties.Settings.Default._D3DRenderTuningSpheres = false;

      // Turns off texture capture whenever a calibration is deleted or a scanner is recalibrated.
      EngineHandler.CalibrationUpdate +=
          new EngineHandler.CalibrationEventHandler(
              EngineHandlerOnCalibrationUpdate);
      LiveScanManager.Init();
      ExternalTriggerScanManager.Init();
      HandScanManager.Init();
      ScannerManager.Init(Paths.ScannerDataPath);
      ScannerManager.Load();
      Project.clear();

      // load last project
      if (!LoadProjectPath(Properties.Settings.Default.Paths_ScanProject))
        Properties.Settings.Default.Paths_ScanProject = "";

      RegisterScripts();
      #endregion

      // Event handlers and IPC come last, so commands arriving over IPC only reach an engine whose
      // managers and project are already initialized.
      EngineHandler.CallEngineInit();
      EngineHandler.EngineTrigger +=
          new EngineHandler.TriggerEventHandler(Trigger);
      EngineHandler.CaptureCompleted +=
          new EngineHandler.ScannerEventHandler(CaptureCompleted);
      EngineHandler.DimTriggered +=
          new EngineHandler.DimEventHandler(DimTriggered);
      IPCManager.IPC_SetAppHandler(
          new IPCManager.IPC_AppHandler(CommandLineParser.HandleCommand));
      IPCManager.IPC_Start();
      return true;
    }

    static void InitGDIPlus()
    {
      // Creating and discarding a 1x1 bitmap makes GDI+ start before any other drawing work.
      new Bitmap(1, 1); // this will init GDI+
    }

    private static void EngineHandlerOnCalibrationUpdate(
        EngineHandler.CalibrationEventState state, string scannerId)
    {
      if (state == EngineHandler.CalibrationEventState.Deleted ||
          state == EngineHandler.CalibrationEventState.Calibrated)
      {
        PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_EnableTextureCapture = false;
      }
    }

    public static void ShutDown()
    {
      // IPC stops first so that no new commands arrive while jobs, video, scanners, plugins and
      // the license are torn down; settings are saved last.
      IPCManager.IPC_Stop();
      JobBase.cleanup();
      VideoManager.ShutDown();
      ScannerManager.Exit();
      PluginManager.Exit();
      Licensing.Exit();
      StopReporting();
      EngineHandler.CallEngineShutDown();
      Properties.ApplicationSettings.Save();
    }

    public static void Abort()
    {
      JobBase.abort();
    }

    [Common.ProfileOnly]
    public static bool CaptureGroup(
        string gid, bool hdr, GenerateType generateType)
    {
      using (new Tracker())
      {
        // The calibration check can be bypassed through the Calibrating_Status_CheckOverride
        // setting.
        if (!ScannerManager.IsCalibrated() &&
            !Properties.Settings.Default.Calibrating_Status_CheckOverride)
          return
              Report.Error(
                  Common.Resources.Errors.ScannerNotCalibrated);
        if (ScannerManager.enabledScannerList.Count == 0)
          return
              Report.Error(
                  Common.Resources.Errors.NoScannersLoaded);

        var group = Project.getGroup(gid);
        // An unknown group ID returns false without reporting an error, unlike the two checks
        // above.
        if (group == null) return false;

        var externalTriggerEnabled =
            PluggableScannerBase.Properties.Settings.Default.Scanning_ExternalTriggerEnabled;
        var scanJob = new ScanJob(
            group, hdr, ConvertToScanGenerateType(generateType),
            externalTriggerEnabled);

        // With external triggering the job runs synchronously through process(). Otherwise it runs
        // through the progress sink with pauseUI off, and the result is read from the job
        // afterwards.
        if (externalTriggerEnabled)
        {
          return scanJob.process();
        }
        else
        {
          processingProgress.pauseUI = false;
          if (scanJob != null)
            processingProgress.perform(scanJob);
          return scanJob.result;
        }
      }
    }

    /// <summary>
    /// Any value other than CAPTURE or POINTS falls through to MESH, including an integer cast to
    /// GenerateType that matches no member.
    /// </summary>
    public static PluggableScannerBase.Scan.GenerateType ConvertToScanGenerateType(GenerateType type)
    {
      switch (type)
      {
      case GenerateType.CAPTURE:
        return PluggableScannerBase.Scan.GenerateType.CAPTURE;

      case GenerateType.POINTS:
        return PluggableScannerBase.Scan.GenerateType.POINTS;

      default:
      case GenerateType.MESH:
        return PluggableScannerBase.Scan.GenerateType.MESH;
      }
    }

    public static GenerateType ConvertFromPluginGenerateType(
        PluggableScannerBase.Scan.GenerateType type)
    {
      switch (type)
      {
      case PluggableScannerBase.Scan.GenerateType.CAPTURE:
        return GenerateType.CAPTURE;

      case PluggableScannerBase.Scan.GenerateType.POINTS:
        return GenerateType.POINTS;

      default:
      case PluggableScannerBase.Scan.GenerateType.MESH:
        return GenerateType.MESH;
      }
    }

    [
    Category("Processing"),
    Description("Generates 3D data from 2D scan images."),
    Parameter("gid", "the scan group ID", "\"16\""),
    Parameter("generateType", "0 for Mesh, 1 for Points", "0"),
    Returns("true if successful, false if unsuccessful."),
    RegisterScriptMethod
    ]
    public static bool Process(string gid, int generateType)
    {
      // The script integer is cast to GenerateType without a range check and passed to the
      // GenerateType overload.
      using (new Tracker(gid, generateType))
        return Process(gid, (GenerateType)generateType);
    }
  }
}
