/*
 * Script-callable static operations on the engine: scanner settings (marker exposure, capture
 * group, exposure time and size, temperature, connection state), application settings read and
 * written by name, mesh import and export, mesh deviation statistics, quiet mode, external
 * programs, pauses, and the setup of message reporting. Most methods open a Tracker with their
 * arguments as a using declaration, so it covers every return path, then look up a scanner or
 * group and pass Report.Error's or Report.Success's result straight back to the script.
 * Long-running work is wrapped in a job object, run through processingProgress.perform, and its
 * outcome is read from the job afterwards. Strings coming from a script pass through FromUtf8, and
 * strings going back pass through ToUtf8. StartReporting and StopReporting are a pair that
 * installs and then removes the native message hook.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;

using PluggableScannerBase;

using Common;
using CommonUI;

using LuaInterface;

using LORBELIX;
using LORBELIX.Properties;

using Errors = Common.Resources.Errors;
using Messages = Common.Resources.Messages;

namespace LORBELIX
{
    internal static partial class Engine
    {
        /// <summary>
        /// Takes no exposure value; the scanner object picks the value it applies. An unknown
        /// scanner name returns before anything on any scanner changes.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Sets the marker exposure according to the current exposure value.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
        public static bool SetMarkerExposure(string scannerName)
        {
            // Declared before the lookup, so the Tracker also covers the not-found path.
            using var record = new Tracker(scannerName);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return Report.Error(Errors.ScannerNotFound, scannerName);
            }

            scanner.SetMarkerExposure();
            return Report.Success();
        }

        /// <summary>
        /// Mirror of SetMarkerExposure: same lookup and error path, but clears the setting instead
        /// of applying it.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Clears the marker exposure. Markers can still be detected using the scan exposure.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
        public static bool ClearMarkerExposure(string scannerName)
        {
            using var record = new Tracker(scannerName);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return Report.Error(Errors.ScannerNotFound, scannerName);
            }

            scanner.ClearMarkerExposure();
            return Report.Success();
        }

        /// <summary>
        /// Reads the scanner's group field as it stands, with no conversion.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Gets the scanner group.")]
        [Returns("true if successful, false if unsuccessful, as well as the name of the scanning group.")]
        [Parameter("scannerName", "The scanner name.", "\"Scanner1\"")]
        public static bool GetScannerGroup(string scannerName, out string groupName)
        {
            using var record = new Tracker(scannerName);
            // An out parameter must be set on every path, so an unknown scanner leaves the script
            // with an empty string next to the error result.
            groupName = String.Empty;
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return Report.Error(Errors.ScannerNotFound, scannerName);
            }

            groupName = scanner.group;
            return Report.Success();
        }

        /// <summary>
        /// Any string, including an empty one, is stored as the group without checks; grouping is
        /// decided by whatever reads scanner.group later.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Sets the scanner group. Scanners within the same group will all start capturing simultaneously.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("scannerName", "The scanner name.", "\"Scanner1\"")]
        [Parameter("groupName", "A logical scanning group.", "\"1\"")]
        public static bool SetScannerGroup(string scannerName, string groupName)
        {
            using var record = new Tracker(scannerName);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return Report.Error(Errors.ScannerNotFound, scannerName);
            }

            scanner.group = groupName;
            return Report.Success();
        }

        /// <summary>
        /// Each call adds one level to the quiet stack kept by ScriptManager; nothing here checks
        /// that pushes and pops balance.
        /// </summary>
        [RegisterScriptMethod]
        [Category("General")]
        [Description("Enables quiet mode when running scripts from the script editor.  This suppresses pop-up messages that only has an OK button.  Yes/No prompts will still appear.  Note that each QuietModeOn() call must be paired with QuietModeOff().")]
        public static void QuietModeOn() { ScriptManager.PushQuiet(); }

        [RegisterScriptMethod]
        [Category("General")]
        [Description("Disables quiet mode when running scripts from the script editor.")]
        public static void QuietModeOff() { ScriptManager.PopQuiet(); }

        /// <summary>
        /// Reports how many pushes are outstanding, so a script can pop exactly that many times.
        /// </summary>
        [RegisterScriptMethod]
        [Category("General")]
        [Description("Returns the size of the quiet mode stack.  This can be used to determine how many times QuietModeOff() must be called to completely disable quiet mode.")]
        [Returns("size of quiet mode stack.")]
        public static int QuietModeStackSize() { return ScriptManager.QuietStackSize(); }

        /// <summary>
        /// Connects only when some scanner is not connected, then always refreshes Status and turns
        /// its messages and warnings into reports. The return value is true only when Status ends
        /// up exactly OK.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Ensures that all scanners in the current calibration are connected and working properly.")]
        [Returns("true if successful, false if unsuccessful.")]
        public static bool ScannerConnect()
        {
            using var record = new Tracker();
            if (ScannerManager.AllConnected() == false)
            {
                // Report.Quiet lives only to the end of this if block, so it covers the connect
                // job and is disposed before the status job runs.
                using var tmp = new Report.Quiet();
                var connect = new GenericJob(() =>
                {
                    ScannerManager.Connect();
                });
                processingProgress.perform(connect, Messages.ScannerConnectCaption, Messages.ScannerConnectText);
            }

            // Runs even when every scanner was already connected, so the outcome reflects a fresh
            // status check and not an older one.
            var status = new GenericJob(() =>
            {
                Status.Update();
            });
            processingProgress.perform(status, Messages.ScannerConnectCaption, Messages.ScannerConnectStatus);

            var good = Status.status == Status.StatusInfo.OK;
            if (good)
            {
                // The same message list is reported twice over, depending on the outcome: as info
                // on success, or as errors in the loop below on failure.
                foreach (var message in Status.messages)
                {
                    Report.Info(message);
                }
            }

            // Warnings are reported whatever the outcome.
            foreach (var warning in Status.warnings)
            {
                Report.Warning(warning);
            }

            if (!good)
            {
                // Only the first message is raised with the normal error behaviour; each later one
                // gets its own Quiet scope. With three messages, message 0 is reported normally
                // and messages 1 and 2 quietly.
                for (int i = 0; i < Status.messages.Count; i++)
                {
                    if (i == 0)
                    {
                        Report.Error(Status.messages[i]);
                    }
                    else
                    {
                        using var tmp = new Report.Quiet();
                        Report.Error(Status.messages[i]);
                    }
                }
            }

            // The Connected calibration event is raised even when the connection check failed.
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Connected);

            return good;
        }

        /// <summary>
        /// Unlike the other scanner methods, an unknown name returns false without reporting an
        /// error. A found scanner counts only if it is both connected and calibrated.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Checks to see if the specified scanner is connected.")]
        [Returns("true if the scanner is connected, otherwise false.")]
        [Parameter("scannerName", "The name of the scanner.", "\"Scanner 1\"")]
        public static bool IsScannerConnected(string scannerName)
        {
            using var record = new Tracker(scannerName);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return false;
            }

            return scanner.IsConnected() && scanner.IsCalibrated();
        }

        [RegisterScriptMethod]
        [Category("General")]
        [Description("Gets an application setting value by name.")]
        [Returns("The value of the setting as text if successful, nil if unsuccessful.")]
        [Parameter("settingName", "An application setting name.", "\"Calibrating_MinCalibrationImages\"")]
        public static String Get(String settingName)
        {
            using var record = new Tracker(settingName);
            try
            {
                // AllSettings maps a name to the settings object that holds it; the value is then
                // read from that Parent by the same name. An unknown name, or a null value hitting
                // ToString, throws and ends up in the catch.
                var value = ApplicationSettings.AllSettings[settingName].Parent[settingName].ToString();
                return value.ToUtf8();
            }
            catch (Exception e)
            {
                Report.Error(Errors.Exception, e.Message);
            }
            // Reached only after a reported exception, so the script gets nil.
            return null;
        }

        [RegisterScriptMethod]
        [Category("General")]
        [Description("Sets an application setting value by name.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("name", "An application setting name.", "\"Calibrating_MinCalibrationImages\"")]
        [Parameter("value", "An application setting value, as text.", "\"10\"")]
        public static bool Set(string name, string value)
        {
            // Converted before the Tracker is built, so the Tracker receives the converted text.
            value = value.FromUtf8();
            using var record = new Tracker(name, value);
            try
            {
                var parent = ApplicationSettings.AllSettings[name].Parent;
                // The runtime type of the value already stored decides how the text is parsed. A
                // null stored value makes GetType throw, which is handled by the catch.
                var valueType = parent[name].GetType();
                if (valueType == typeof(bool))
                {
                    parent[name] = bool.Parse(value);
                }
                else if (valueType == typeof(int))
                {
                    // A lowercase "0x" prefix selects base 16, which Convert.ToInt32 accepts with
                    // the prefix: "0x1F" gives 31, while "10" gives 10 in base 10. "0X1F" fails
                    // the culture-sensitive StartsWith check and then fails to parse as decimal.
                    int valInt = value.StartsWith("0x", StringComparison.CurrentCulture) ? Convert.ToInt32(value, 16) : Convert.ToInt32(value);
                    parent[name] = valInt;
                }
                else if (valueType == typeof(float))
                {
                    // float, decimal and double parsing follow the current culture's number
                    // format.
                    parent[name] = float.Parse(value);
                }
                else if (valueType == typeof(decimal))
                {
                    parent[name] = decimal.Parse(value);
                }
                else if (valueType == typeof(double))
                {
                    parent[name] = double.Parse(value);
                }
                else
                {
                    // Values of any other type, strings included, receive the text unchanged.
                    parent[name] = value;
                }
                // Reached only after the assignment succeeded, so a parse failure never saves
                // anything.
                ApplicationSettings.Save();
            }
            catch (Exception e)
            {
                // Every failure in lookup, parsing, assignment or Save is reported with the
                // exception message and returned to the script.
                return Report.Error(Errors.Exception, e.Message);
            }
            return Report.Success();
        }

        [RegisterScriptMethod]
        [Category("Processing")]
        [Description("Exports all loaded groups except for combined groups.")]
        [Returns("A list of complete paths to the exported meshes. Any mesh which failed to export will result in a blank entry (\"\").")]
        [Parameter("outputDir", "The complete path to an existing output directory.", "\"C:\\Exported Meshes\\\"")]
        [Parameter("ext", "The exported file type/extension. Can be \".3d3\", \".asc\", \".obj\", \".ply\", \".stl\", \".png\", or \".dep\". Note that when using a texture camera, OBJ, PLY, and 3D3 types will also export the texture images, and in the case of OBJ, accompanying \".mtl\" files.", "\".obj\"")]
        public static List<String> Export(string outputDir, string ext)
        {
            // The group list comes from Project.getSelectedGroups(). ExportGroups does the path
            // conversion, job run and reporting, and opens its own Tracker inside this one.
            using var m_tracker = new Tracker(outputDir, ext);
            return ExportGroups(outputDir, ext, Project.getSelectedGroups());
        }

        [RegisterScriptMethod]
        [Category("Processing")]
        [Description("Exports all specified groups.")]
        [Returns("A list of complete paths to the exported meshes. Any mesh which failed to export will result in a blank entry (\"\").")]
        [Parameter("outputDir", "The complete path to an existing output directory.", "\"C:\\Exported Meshes\\\"")]
        [Parameter("ext", "The exported file type/extension. Can be \".3d3\", \".asc\", \".obj\", \".ply\", \".stl\", \".png\", or \".dep\". Note that when using a texture camera, OBJ, PLY, and 3D3 types will also export the texture images, and in the case of OBJ, accompanying \".mtl\" files.", "\".obj\"")]
        [Parameter("groups", "a list of one or more scan group IDs", "{ \"1\", \"2\", \"3\", \"4\" }")]
        public static List<String> ExportGroups(string outputDir, string ext, List<string> groups)
        {
            // Only the directory is converted from UTF-8; ext and the group IDs are passed as
            // received.
            outputDir = outputDir.FromUtf8();
            using var record = new Tracker(outputDir, ext, groups);
            var job = new ExportJob(groups, outputDir, ext);
            // job.result and job.ExportedFiles are read only after perform returns.
            processingProgress.perform(job);
            if (job.result == true)
            {
                Report.Success(Messages.ExportSucceeded);
            }
            else
            {
                Report.Error(Errors.BatchErrorDetected);
            }
            // Each path is converted in place, so the list handed back is the job's own list.
            for (int i = 0; i < job.ExportedFiles.Count; i++)
            {
                job.ExportedFiles[i] = job.ExportedFiles[i].ToUtf8();
            }
            return job.ExportedFiles;
        }

        /// <summary>
        /// Wraps the single path in a list for ImportFiles and keeps only the first new group ID.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Processing")]
        [Description("Imports a mesh.")]
        [Returns("The new group ID if successful, nil if unsuccessful.")]
        [Parameter("fileName", "The complete path to a mesh file. Acceptable formats are 3D3, OBJ, and STL.", "\"C:\\Models\\Car.obj\"")]
        [Parameter("markers", "If this flag is true, then the imported points will be treated as a set of markers instead of a mesh.", "false")]
        public static string Import(string fileName, bool markers)
        {
            fileName = fileName.FromUtf8();
            using var record = new Tracker(fileName);
            List<String> files = new List<string> { fileName };
            var ids = ImportFiles(files, markers);
            // No new group, or an empty first ID, gives nil to the script, even though ImportFiles
            // has already reported the outcome.
            if (ids.Count == 0 || String.IsNullOrEmpty(ids[0]))
            {
                return null;
            }

            return ids[0].ToUtf8();
        }

        /// <summary>
        /// Not registered for scripts; Import funnels through here. The import job runs first, and
        /// when Processing_Generation_AutoLoadMesh is on, the new groups are loaded, and locked if
        /// they are markers. The project update always fires, and newGroups is returned even when a
        /// step failed.
        /// </summary>
        public static List<String> ImportFiles(List<String> files, bool markers)
        {
            using var m_tracker = new Tracker(files);
            // The initial true is overwritten by the assignment inside the next condition.
            bool result = true;
            var import = new ImportJob(files, markers);
            processingProgress.perform(import);
            // The success message depends only on the import job, not on the loading that follows.
            if ((result = import.result) == true)
            {
                Report.Success(Messages.ImportSucceeded);
            }
            if (Settings.Default.Processing_Generation_AutoLoadMesh)
            {
                // With &=, a failed load can turn the result false, but a successful load cannot
                // undo a failed import.
                result &= LoadGroups(import.newGroups);
                if (markers)
                {
                    // Marker groups are locked only when they were loaded here; with auto-load off
                    // they stay unlocked.
                    Project.LockGroups(import.newGroups);
                }
            }
            EngineHandler.CallProjectUpdate();
            if (!result)
            {
                // A single batch error covers both import and load failures.
                Report.Error(Errors.BatchErrorDetected);
            }

            return import.newGroups;
        }

        [RegisterScriptMethod]
        [Category("General")]
        [Description("Displays the current variable value in the log. Useful for debugging purposes.")]
        [Parameter("variable", "Any variable returned from a script function.", "groupID")]
        public static void PrintValue(object variable)
        {
            // The whole body is building and disposing a Tracker with the value; any logging comes
            // from Tracker.
            using var record = new Tracker(variable);
        }

        [RegisterScriptMethod]
        [Category("Groups")]
        [Description("Deletes a scan group.")]
        [Parameter("groupName", "The name of a scan group.", "\"Scan01\"")]
        public static void DeleteGroup(string groupName)
        {
            // The project update fires after the delete call without checking whether the group
            // existed.
            using var record = new Tracker(groupName);
            Project.deleteGroup(groupName);
            EngineHandler.CallProjectUpdate();
        }

        [RegisterScriptMethod]
        [Category("General")]
        [Description("Launches an external application and waits until it closes.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("fileName", "The complete path to an application.", "\"C:\\Windows\\notepad.exe\"")]
        [Parameter("arguments", "Any arguments to the application.", "\"C:\\My Scripts\\My Scan.script\"")]
        public static bool Run(string fileName, string arguments)
        {
            fileName = fileName.FromUtf8();
            arguments = arguments.FromUtf8();
            using var record = new Tracker(fileName, arguments);
            try
            {
                // The exit code is never read, so any program that starts and then exits gives
                // true.
                Process p = new Process();
                p.StartInfo.FileName = fileName;
                p.StartInfo.Arguments = arguments;
                p.Start();
                // Blocks the calling thread until the started process exits.
                p.WaitForExit();
                return true;
            }
            catch (Exception e)
            {
                Report.Error(e.Message);
                return false;
            }
        }

        [RegisterScriptMethod]
        [Category("General")]
        [Description("Pauses the script for a specified delay.")]
        [Parameter("seconds", "The delay time (in seconds).", "1.33")]
        public static void Wait(float seconds)
        {
            using var record = new Tracker(seconds);
            // The cast truncates toward zero: 1.33 becomes 1330 ms and 0.0005 becomes 0. A result
            // of -1 sleeps without end, and other negative values make Thread.Sleep throw.
            Thread.Sleep((int)(seconds * 1000));
        }

        [RegisterScriptMethod]
        [Category("Groups")]
        [Description("Gets the group ID its corresponding alias.")]
        [Returns("The group ID if found, nil if not found.")]
        [Parameter("alias", "A group alias.", "\"Side Scan 1\"")]
        [ProfileOnly]
        public static string GetGroupIDFromAlias(string alias)
        {
            using var record = new Tracker(alias);
            // The group's Name is what the other group methods take as its ID.
            var group = Project.getGroupFromAlias(alias);
            if (group != null)
            {
                return group.Name;
            }

            // An unknown alias gives nil with no error report.
            return null;
        }

        [RegisterScriptMethod]
        [Category("Groups")]
        [Description("Gets the group alias its corresponding ID.")]
        [Returns("The group alias if found, nil if not found.")]
        [Parameter("gid", "A group ID.", "\"1\"")]
        [ProfileOnly]
        public static string GetGroupAliasFromID(string gid)
        {
            using var record = new Tracker(gid);
            // Reverse of GetGroupIDFromAlias: returns the alias field of the group found by ID, or
            // nil.
            var group = Project.getGroup(gid);
            if (group != null)
            {
                return group.alias;
            }

            return null;
        }

        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Sets the exposure for this scanner's geometry camera(s).")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("scannerName", "The name of the scanner to apply the exposure to.", "Scanner001")]
        [Parameter("time", "The exposure time to apply (in milliseconds).", "16.6")]
        public static bool SetScannerExposure(string scannerName, double time)
        {
            using var record = new Tracker(scannerName, time);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return Report.Error(Errors.ScannerNotFound, scannerName);
            }

            // Sets the lower bound to time and the upper bound to time plus the current exposure
            // size, so the size is kept. With a time of 16.6 and a size of 33.3, the bounds become
            // 16.6 and 49.9.
            scanner.SetExposureBounds(time, time + scanner.GetExposureSize(), true);
            // Raises the Connected calibration event for this one scanner only, by its ID.
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Connected, scanner.scannerID);

            return Report.Success();
        }

        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Sets the exposure size for this scanner's geometry camera(s).")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("scannerName", "The name of the scanner to apply the exposure to.", "Scanner001")]
        [Parameter("size", "The exposure delta size from the minimum to maximum exposure for HDR scans (in milliseconds).", "33.3")]
        public static bool SetScannerExposureSize(string scannerName, double size)
        {
            using var record = new Tracker(scannerName, size);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                return Report.Error(Errors.ScannerNotFound, scannerName);
            }

            // Changes only the size; the lower bound is left as it is.
            scanner.SetExposureSize(size);
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Connected, scanner.scannerID);

            return Report.Success();
        }

        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Gets the exposure for this scanner's geometry camera(s).")]
        [Returns("The current exposure time.")]
        [Parameter("scannerName", "The name of the scanner to query the exposure from.", "Scanner001")]
        public static double GetScannerExposure(string scannerName)
        {
            using var record = new Tracker(scannerName);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                Report.Error(Errors.ScannerNotFound, scannerName);
                // -1 flags an unknown scanner, and that case also reports an error.
                return -1;
            }

            // The min and max outputs are discarded. A failed query gives 0 without any report,
            // which sets it apart from the -1 returned for an unknown scanner.
            if (!scanner.GetExposureInfo(out var min, out var exposure, out var max))
            {
                return 0;
            }

            return exposure;
        }

        [RegisterScriptMethod]
        [Category("Scanning")]
        [Description("Gets the device temperature for this scanner.")]
        [Returns("The current CPU temperature in celcius.")]
        [Parameter("scannerName", "The name of the scanner to query the temperature from.", "Scanner001")]
        public static double GetScannerTemperature(string scannerName)
        {
            using var record = new Tracker(scannerName);
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null)
            {
                Report.Error(Errors.ScannerNotFound, scannerName);
                // -1 means an unknown scanner, but it cannot be told apart from a real reading of
                // -1.
                return -1;
            }

            return scanner.GetDeviceTemperature();
        }

        /// <summary>
        /// Not registered for scripts. Both groups must already be loaded, since this overload does
        /// not load them. Earlier deviation data is cleared before the job runs and is not cleared
        /// afterwards.
        /// </summary>
        [Category("Processing")]
        [Description("Calculate deviation from target mesh to reference mesh.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("refID", "group ID", "\"1\"")]
        [Parameter("tarID", "group ID", "\"1\"")]
        public static bool Deviation(string refID, string tarID, bool invSign = false)
        {
            using var record = new Tracker(refID, tarID);
            // A null ID is reported as no scans selected.
            if (refID == null || tarID == null)
            {
                return Report.Error(Errors.NoScansSelected);
            }

            if (Project.isLoaded(refID) == false || Project.isLoaded(tarID) == false)
            {
                return Report.Error(Errors.AllScansLoadedRequired);
            }
            Registrator.REG_DeviationClear();
            var job = new DeviationJob(refID, tarID, invSign);
            processingProgress.perform(job);
            return job.result;
        }

        [Category("Processing")]
        [Description("Calculate deviation from target mesh to reference mesh.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("groupID", "group ID", "\"1\"")]
        [Parameter("fName", "name of the file to export to", "\"C:\\TMP\\dev.txt\"")]
        [Parameter("ids", "flag for exporting point ids", "true")]
        [Parameter("targetPoints", "flag for exporting closest point coords", "true")]
        public static bool DeviationExport(string groupID, bool ids, bool targetPoints, string fName)
        {
            // REG_SaveDeviation returns 0 on success, the same test the exporting overload uses.
            // No Tracker or UTF-8 conversion is applied here.
            return Registrator.REG_SaveDeviation(groupID, ids, targetPoints, fName) == 0;
        }

        [RegisterScriptMethod]
        [Category("Processing")]
        [Description("Performs a deviation between 2 meshes and exports the results to a file. Please note that this only works on single scans, and assumes the scans are already aligned.")]
        [Returns("true if successful, false if unsuccessful, as well as the maximum, minimum, maximum average, minimum average, absolute average, and standard deviation values, respectively.")]
        [Parameter("referenceGroupID", "The reference group ID.", "\"10\"")]
        [Parameter("targetGroupID", "The target group ID.", "\"11\"")]
        [Parameter("exportFile", "The file name for the exported ASCII deviation data.", "C:\\Deviations\\dev.txt")]
        [Parameter("pointIDs", "Whether or not to include the point IDs in the exported data.", "false")]
        [Parameter("targetPoints", "Whether or not to include the target points in the exported data.", "false")]
        public static bool Deviation(string referenceGroupID, string targetGroupID, string exportFile, bool pointIDs, bool targetPoints, out float max, out float min, out float maxAvg, out float minAvg, out float absAvg, out float standard)
        {
            // Loads whichever groups are not loaded, runs the deviation job, fills the statistics
            // and, optionally, writes the file. The finally block returns each group to its
            // earlier load state and clears the deviation data on every exit path.
            exportFile = exportFile.FromUtf8();
            using var record = new Tracker(referenceGroupID, targetGroupID, exportFile, pointIDs, targetPoints);
            // All outputs start at zero, so an early failure leaves the script with zeros.
            max = min = maxAvg = minAvg = absAvg = standard = 0.0f;
            var refWasLoaded = Project.isLoaded(referenceGroupID);
            var tarWasLoaded = Project.isLoaded(targetGroupID);

            try
            {
                // Short-circuiting means loadGroup runs only for a group that was not already
                // loaded.
                if (!refWasLoaded && !Project.loadGroup(referenceGroupID))
                {
                    return Report.Error(Errors.ScanFailedToLoad, referenceGroupID);
                }

                // If this load fails after the reference group was loaded here, the finally block
                // still unloads the reference group.
                if (!tarWasLoaded && !Project.loadGroup(targetGroupID))
                {
                    return Report.Error(Errors.ScanFailedToLoad, targetGroupID);
                }

                Registrator.REG_DeviationClear();
                var job = new DeviationJob(referenceGroupID, targetGroupID, false);
                processingProgress.perform(job);
                if (!job.result)
                {
                    // A failed job returns false with no report of its own; the finally block
                    // still runs.
                    return false;
                }

                // Every statistic applies the same Processing_Deviation_Clamping setting; the
                // order of calls does not matter because each fills separate values.
                Registrator.REG_DeviationMinMax(ref min, ref max, Settings.Default.Processing_Deviation_Clamping);
                Registrator.REG_DeviationMinMaxAverage(ref minAvg, ref maxAvg, Settings.Default.Processing_Deviation_Clamping);
                Registrator.REG_DeviationAbsoluteAverage(ref absAvg, Settings.Default.Processing_Deviation_Clamping);
                Registrator.REG_DeviationStandard(ref standard, Settings.Default.Processing_Deviation_Clamping);
                // A blank or whitespace path skips the export. A failed save still leaves the
                // statistics already in the outputs.
                if (!String.IsNullOrWhiteSpace(exportFile) && Registrator.REG_SaveDeviation(targetGroupID, pointIDs, targetPoints, exportFile) != 0)
                {
                    return Report.Error(Errors.DeviationSaveFailed, exportFile);
                }

                return Report.Success();
            }
            finally
            {
                // Restore state of scan groups.
                if (!refWasLoaded)
                {
                    Project.unloadGroup(referenceGroupID);
                }

                if (!tarWasLoaded)
                {
                    Project.unloadGroup(targetGroupID);
                }

                // Runs after any unloading, so the next deviation call starts with no data left
                // over.
                Registrator.REG_DeviationClear();
            }
        }

        /// <summary>
        /// Installs the native message hook first and registers the StatusString events only for a
        /// UI session.
        /// </summary>
        public static void StartReporting(bool usingUI)
        {
            try
            {
                SetMessageHook(true);
                if (usingUI)
                {
                    StatusString.RegisterReportingEvents();
                }
            }
            catch (TypeInitializationException e)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                Console.WriteLine("Message:  " + e.Message + "\nInnerException:  " + e.InnerException.Message);
                throw e;
            }
        }

        public static void SetMessageHook(bool enabled)
        {
            if (enabled)
            {
                // Passes Report.HookMessageHandler to UIHook as the handler; passing null below
                // removes it.
                UIHook.HOOK_SetMessageHandler(Report.HookMessageHandler);
            }
            else
            {
                UIHook.HOOK_SetMessageHandler(null);
            }
        }

        /// <summary>
        /// Undoes StartReporting in reverse order: the StatusString events are unregistered even if
        /// StartReporting ran without the UI, and then the hook is removed.
        /// </summary>
        public static void StopReporting()
        {
            StatusString.UnregisterReportingEvents();
            SetMessageHook(false);
        }
    }
}
