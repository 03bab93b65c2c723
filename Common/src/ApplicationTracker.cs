/*
 * Writes a timestamped log file and collects per-method timing statistics for the entry
 * application. Start opens a new log, removes logs older than 30 days, writes a header about the
 * entry assembly and subscribes to Tracker and Report events. Those events then feed log lines and
 * timing samples into the shared static logger and profiler dictionary. Finish appends one summary
 * line per profiled method and flushes. Log, FlushLog and the event handlers use _Logger, so they
 * expect Start to have run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Common.Properties;

namespace Common {
  public static class ApplicationTracker {
    private static bool _Running = false;
    private static Logger _Logger = null;
    private static Dictionary<string, List<TimeSpan>> _Profiler = null;

    public static event EventHandler<Report.ReportArgs> OnLog;

    #region Static Functions

    /// <summary>
    /// Calling Start while already running first runs Finish, so the earlier session's profiler
    /// summary is written before the logger and dictionary are replaced.
    /// </summary>
    public static void Start() {
      if (_Running) {
        Finish();
      }
      _Running = true;

      var localTime = System.DateTime.Now;
      var logFolder = Logger.LogPath;
      //Delete old log files
      ClearLogs(logFolder);
      //Create the logger
      string fileName = localTime.Year + "-" + localTime.Month + "-" + localTime.Day + " [" + localTime.ToFileTime() + "] FlexScan3D.log";
      string logFilename = Path.Combine(logFolder, fileName);
      _Logger = new Logger(logFilename, Settings.Default.Global_AutoFlushLog);
      _Profiler = new Dictionary<string, List<TimeSpan>>();

      //Log the program type
      _Logger.Log("".PadRight(102, '-'));
      var entryAssembly = Assembly.GetEntryAssembly();
      var assemblyName = Assembly.GetEntryAssembly().GetName();
      string assemblyTitle = assemblyName.Name;
      string assemblyArchitecture = assemblyName.ProcessorArchitecture.ToString();
      string assemblyVersion = assemblyName.Version.ToString();
      // The title attribute takes the place of the assembly name only when the entry assembly
      // declares one.
      object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
      if (attributes.Length > 0) {
        assemblyTitle = ((AssemblyTitleAttribute)attributes[0]).Title;
      }
      _Logger.Log(assemblyTitle);
      _Logger.Log(string.Empty);
      _Logger.Log("Version: " + assemblyVersion);
      _Logger.Log("Architecture: " + assemblyArchitecture);
      _Logger.Log("".PadRight(102, '-'));

      //Hook to events that are being logged.
      Tracker.OnEnterEvent += LogTracker_OnEnterEvent;
      Tracker.OnExitEvent += ProfilerTracker_OnExitEvent;

      Report.OnInfoEvent += Report_OnInfoEvent;
      Report.OnErrorEvent += Report_OnErrorEvent;
      Report.OnWarningEvent += Report_OnWarningEvent;
      Report.OnSuccessEvent += Report_OnSuccessEvent;
    }

    /// <summary>
    /// Does nothing unless Start has run. The lock keeps exit events from adding samples while the
    /// dictionary is being enumerated.
    /// </summary>
    public static void Finish() {
      if (!_Running) {
        return;
      }

      //Dump the profiler
      lock (_Profiler) {
        if (_Profiler.Count > 0) {
          _Logger.Log("".PadRight(102, '-'));
          _Logger.Log("Profiler Results");
          _Logger.Log("".PadRight(102, '-'));
          foreach (var pair in _Profiler) {
            //Be sure there is items
            if (pair.Value.Count == 0) {
              continue;
            }
            //Calculate the profilers averages
            double avg = 0;
            double peak = 0;
            double total = 0;
            foreach (TimeSpan t in pair.Value) {
              total += t.TotalMilliseconds;
              if (t.TotalMilliseconds > peak) {
                peak = t.TotalMilliseconds;
              }
            }
            // Example: samples of 10, 30 and 20 ms give total 60, peak 30 and average 20 over 3
            // calls. The casts below drop fractions rather than round them.
            avg = total / pair.Value.Count;
            //Log the results
            string logline = pair.Key.PadLeft(40);
            logline += " : ";
            logline += ((int)avg).ToString().PadLeft(7) + " avg ( ";
            logline += ((int)peak).ToString().PadLeft(7) + " peak, ";
            logline += ((int)total).ToString().PadLeft(9) + " total, ";
            logline += pair.Value.Count.ToString().PadLeft(7) + " calls)";
            _Logger.Log(logline);
          }
          _Logger.Log("".PadRight(102, '-'));
        }
      }
      _Logger.Flush();
      _Running = false;
    }

    public static void Log(string message) {
      Log(message, false);
    }

    /// <summary>
    /// Null or whitespace messages are dropped before anything is written. With noEvents set, the
    /// line is written to the file but OnLog subscribers are not told.
    /// </summary>
    public static void Log(string message, bool noEvents) {
      if (string.IsNullOrWhiteSpace(message)) {
        return;
      }
      _Logger.Log("[" + DateTime.Now.ToLongTimeString() + "] " + message);
      if (noEvents) {
        return;
      }
      var handler = OnLog;
      if (handler != null) {
        handler.Invoke(null, new Report.ReportArgs(message));
      }
    }

    public static void FlushLog() {
      _Logger.Flush();
    }

    private static void ClearLogs(string logFolder) {
      if (!System.IO.Directory.Exists(logFolder)) {
        //Folder doesn't exist no op
        return;
      }
      try {
        string[] fileEntries = Directory.GetFiles(logFolder, "*.log");
        DateTime now = DateTime.Now;
        foreach (string fileName in fileEntries) {
          DateTime creationTime = File.GetCreationTime(fileName);
          //Delete log files older then 30 days
          if ((now - creationTime).Days > 30) {
            File.Delete(fileName);
          }
        }
      } catch {
        //Don't care if this process fails continue like nothing happened.
      }
    }

    #endregion

    #region Event Hooks

    private static void LogTracker_OnEnterEvent(object sender, Tracker.TrackerEnterArgs e) {
      //Profiler only methods only get logged to the profiler
      if (e.Method.GetCustomAttributes(typeof(ProfileOnlyAttribute), true).Length > 0) {
        return;
      }
      _Logger.Log("[" + DateTime.Now.ToLongTimeString() + "] " + e.Message);
    }

    private static void ProfilerTracker_OnExitEvent(object sender, Tracker.TrackerExitArgs e) {
      lock (_Profiler) {
        // Samples are keyed by method name alone, so overloads and same-named methods on different
        // types share one bucket.
        if (!_Profiler.ContainsKey(e.Method.Name)) {
          _Profiler.Add(e.Method.Name, new List<TimeSpan>());
        }
        _Profiler[e.Method.Name].Add(e.Time);
      }
    }

    /// <summary>
    /// Report messages go through Log, so OnLog subscribers receive them again, with the prefix
    /// added by the three handlers below.
    /// </summary>
    private static void Report_OnInfoEvent(object sender, Report.ReportArgs e) {
      ApplicationTracker.Log(e.Message);
    }

    private static void Report_OnErrorEvent(object sender, Report.ReportArgs e) {
      ApplicationTracker.Log("ERROR: " + e.Message);
    }

    private static void Report_OnWarningEvent(object sender, Report.ReportArgs e) {
      ApplicationTracker.Log("WARNING: " + e.Message);
    }

    private static void Report_OnSuccessEvent(object sender, Report.ReportArgs e) {
      ApplicationTracker.Log("SUCCESS: " + e.Message);
    }

    #endregion

  }
}
