using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common;
using Common.Resources;

namespace PluggableScannerBase
{
    /// <summary>
    /// Manages all the conencted scanners.
    /// </summary>
    public static class ScannerManager
    {
        #region Fields

        /// <summary>
        /// Shared, unsynchronised list whose order is the scanner order; managerIndex mirrors each
        /// position and is rebuilt by updateIndices after every add, remove or move.
        /// </summary>
        public static List<Scanner> scannerList = new List<Scanner>();

        /// <summary>
        /// Backs Dir and the config path; the settings file is written as "scannersInfo.xml" under
        /// the directory given to Init.
        /// </summary>
        private static InfoBase infoBase =
            new InfoBase(typeof(ScannerManager), null, "scannersInfo.xml", 1);

        /// <summary>
        /// Gets or sets an indicating if scans are aborted.
        /// </summary>
        private static bool ScanAborted = false;

        /// <summary>
        /// the number of scanners in the group currently being scanned.
        /// </summary>
        private static int NumScannersActive = 0;

        #endregion Fields

        #region Internal Types

        /// <summary>
        /// Callback signatures for scan progress; ScanCallback receives the scanner's display name,
        /// not its ID.
        /// </summary>
        public delegate void ScanStartedCallback();

        public delegate void ScanCompletedCallback();

        public delegate void ScanCallback(string scannerName);

        /// <summary>
        /// This class is used to to pass the additional method for setting the 'completed' status
        /// on the group of scanners the capture is being performed on.
        /// </summary>
        private class Capture
        {
            // The scanner performing the capture
            private Scanner scanner;

            // Details of the type of scan being performed.
            private Scan scan;

            // A flag to tell if HDR is turned on or off.
            private bool hdr;

            // Delegate that is called before the capture.
            private ScanCallback preScan;

            // Delegate that is called after the capture.
            private ScanCallback postScan;

            // Delegate to invoke when done capturing.
            private ScanCompletedCallback scanCompleted;

            // The result of the capture.
            public bool result;

            // Set once the hand scan has been stopped.
            private bool handScanStopped;

            /// <summary>
            /// Wait for an external signal to start the scan.
            /// </summary>
            public AutoResetEvent scheduler;

            /// <summary>
            /// Wait for an external signal to stop the scan.
            /// </summary>
            public AutoResetEvent signaler;

            /// <summary>
            /// Both events start unsignalled, so the capture thread blocks on scheduler until the
            /// manager releases it, and the manager blocks on signaler until the capture finishes.
            /// </summary>
            public Capture(
                Scanner scannerArg,
                Scan scanArg,
                bool hdrArg,
                ScanCallback preScanArg,
                ScanCallback postScanArg,
                ScanCompletedCallback completedCallback)
            {
                scanner = scannerArg;
                scan = scanArg;
                hdr = hdrArg;
                preScan = preScanArg;
                postScan = postScanArg;
                scheduler = new AutoResetEvent(false);
                signaler = new AutoResetEvent(false);
                scanCompleted = completedCallback;
            }

            /// <summary>
            /// Method called to perform a normal scan (not an external trigger) for
            /// this capture.
            /// </summary>
            public void Scan()
            {
                // Subscribed before waiting so an engine completion for this scanner can set
                // signaler early; the finally block always sets signaler and unsubscribes, even if
                // a callback throws.
                EngineHandler.CaptureCompleted += CaptureCompleted;
                try
                {
                    // Wait for the preset start signal.
                    scheduler.WaitOne();

                    // Invoke pre scan method
                    if (preScan != null)
                    {
                        // Runs on the capture thread, not the UI thread, so callbacks that touch
                        // controls must marshal themselves.
                        preScan(scanner.ScannerName);
                    }

                    // perform HDR or standard scan.
                    result = hdr ? scanner.ScanHDR(scan) : scanner.Scan(scan);

                    // Invoke post scan method
                    if (postScan != null)
                    {
                        postScan(scanner.ScannerName);
                    }

                    // Invoke the completed scan method
                    if (scanCompleted != null)
                    {
                        // Passed in as ScannerManager.ScanCompleted, which decrements the active
                        // count; it is skipped if the scan or a callback throws, and then the
                        // cleanup wait in ScannerManager.Scan never ends.
                        scanCompleted();
                    }
                }
                finally
                {
                    // Released in finally so the manager's wait task always completes for this
                    // capture.
                    signaler.Set();
                    EngineHandler.CaptureCompleted -= CaptureCompleted;
                }
            }

            /// <summary>
            /// Method called to perform an external trigger scan for this capture.
            /// </summary>
            public void ScanExternal()
            {
                // Same ordering as Scan, except the GUI is told the scanner started before the
                // scheduler wait, and told it ended in the finally block.
                EngineHandler.CaptureCompleted += CaptureCompleted;
                try
                {
                    EngineHandler.CallScanStarted(scanner.scannerID);

                    // Wait for the preset start signal.
                    scheduler.WaitOne();

                    // Invoke pre scan method
                    if (preScan != null)
                    {
                        preScan(scanner.ScannerName);
                    }

                    // perform external trigger scan method.
                    result = scanner.ExternalTriggerScan(scan, hdr);

                    // Invoke post scan method
                    if (postScan != null)
                    {
                        postScan(scanner.ScannerName);
                    }

                    // Invoke the completed scan method
                    if (scanCompleted != null)
                    {
                        scanCompleted();
                    }
                }
                finally
                {
                    signaler.Set();

                    //signal that this scanner is finished
                    EngineHandler.CallScanEnd(scanner.scannerID);
                    EngineHandler.CaptureCompleted -= CaptureCompleted;
                }
            }

            /// <summary>
            /// Called from the UI thread while ScanExternal is blocked inside the scanner; the
            /// scanner is expected to return from ExternalTriggerScan so the finally block runs.
            /// </summary>
            public void StopScanExternal()
            {
                scanner.AbortScanExternal();
            }

            /// <summary>
            /// Unlike Scan, this returns right after starting: signaler, the post-scan callback,
            /// the completed callback and the unsubscribe all happen later in StopHandScan.
            /// </summary>
            public void HandScan()
            {
                EngineHandler.CaptureCompleted += CaptureCompleted;

                // Send start hand scan signal to gui
                EngineHandler.CallScanStarted(scanner.scannerID);

                // Wait for the preset start signal.
                scheduler.WaitOne();

                // Invoke pre scan method
                if (preScan != null)
                {
                    preScan(scanner.ScannerName);
                }

                // start the hand scan
                result = scanner.StartHandScan(scan);
            }

            /// <summary>
            /// Can be reached more than once, because the abort loop in StartHandScan calls it on
            /// every poll while the wait is pending; only the first call runs the callbacks and the
            /// decrement.
            /// </summary>
            public void StopHandScan()
            {
                if (handScanStopped) return;
                handScanStopped = true;

                // Release the capture thread loop
                signaler.Set();

                // Stop the scan
                scanner.StopHandScan();

                // Invoke post scan method
                if (postScan != null)
                {
                    postScan(scanner.ScannerName);
                }

                // Invoke the completed scan method
                if (scanCompleted != null)
                {
                    scanCompleted();
                }

                // Send stop hand scan signal to gui
                EngineHandler.CallScanEnd(scanner.scannerID);
                EngineHandler.CaptureCompleted -= CaptureCompleted;
            }

            /// <summary>
            /// Callback for telling this scanner it finished capturing.
            /// </summary>
            /// <param name="scannerID">The scanner id.</param>
            private void CaptureCompleted(string scannerID)
            {
                // The engine event is shared by all captures, so only this capture's scanner ID
                // may release it.
                if (scanner.scannerID == scannerID)
                {
                    signaler.Set();
                }
            }
        }

        /// <summary>
        /// Captures that share a scanner group name; all captures in one group are started before
        /// any are waited on.
        /// </summary>
        private class CaptureGroup
        {
            public readonly string GroupName;

            public readonly List<Capture> Captures;

            public CaptureGroup(string groupName, List<Capture> captures)
            {
                GroupName = groupName;
                Captures = captures;
            }
        }

        #endregion Internal Types

        #region Properties

        /// <summary>
        /// The setter is internal; Init sets it from the application root.
        /// </summary>
        public static string Dir
        {
            get { return infoBase.infDir; }
            internal set { infoBase.infDir = value; }
        }

        private static string configFileFullName
        {
            get { return infoBase.infFileFullPath; }
        }

        public static int NumScanners
        {
            get { return scannerList.Count; }
        }

        /// <summary>
        /// Get the list of enabled scanners.
        /// </summary>
        public static List<Scanner> enabledScannerList
        {
            get
            {
                // Builds a new list on each read, so callers get a snapshot, not the live list.
                return scannerList.Where(scanner => scanner.enabled).ToList();
            }
        }

        #endregion Properties

        #region Methods

        #region Scanner

        public static Scanner GetScannerByID(string scannerID)
        {
            // Null, empty or whitespace IDs never match.
            if (string.IsNullOrWhiteSpace(scannerID))  return null;
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.scannerID == scannerID) return scanner;
            }
            return null;
        }

        public static Scanner GetScannerBySerial(int scannerSerial)
        {
            foreach (Scanner scanner in scannerList)
            {
                // Matches on the string form of the number, so a local ID with leading zeros such
                // as "007" never matches serial 7.
                if (scanner.scannerLocalID == scannerSerial.ToString()) return scanner;
            }
            return null;
        }

        public static Scanner GetScannerByName(string scannerName)
        {
            if (string.IsNullOrWhiteSpace(scannerName)) return null;
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.ScannerName == scannerName) return scanner;
            }
            return null;
        }

        public static Scanner GetScannerByIndex(int index)
        {
            if (index < 0 || index >= scannerList.Count) return null;
            return scannerList[index];
        }

        public static int GetScannerIndex(Scanner scanner)
        {
            // Returns -1 when the scanner is not in the list.
            return scannerList.IndexOf(scanner);
        }

        public static Scanner GetFirstScanner()
        {
            if (scannerList.Count == 0) return null;
            return scannerList[0];
        }

        public static Scanner GetFirstEnabledScanner()
        {
            // Returns null when the list is empty or no scanner is enabled.
            return scannerList.FirstOrDefault(scanner => scanner.enabled);
        }

        public static Scanner GetLastScanner()
        {
            if (scannerList.Count == 0) return null;
            return scannerList[scannerList.Count - 1];
        }

        /// <summary>
        /// Attempts to add a new scanner.
        /// </summary>
        /// <param name="scannerID">Scanner ID to use</param>
        /// <param name="scannerDir">directory name for the scanner.</param>
        /// <returns>the scanner.</returns>
        public static Scanner AddScanner(string scannerID, string scannerDir)
        {
            // CREATE NEW SCANNER
            Scanner newScanner = PluginManager.CreateScanner(scannerID, scannerDir);
            // PluginManager returns null when it cannot create the scanner; nothing is added in
            // that case.
            if (newScanner == null) return null;

            // ADD TO LIST
            scannerList.Add(newScanner);
            // The new scanner is last, so its managerIndex becomes Count - 1.
            updateIndices();

            return newScanner;
        }

        public static bool RemoveScanner(string scannerID)
        {
            Scanner scanner = GetScannerByID(scannerID);
            if (scanner == null)
            {
                // Report.Error's return value is passed through as this method's result.
                return Report.Error(Errors.ScannerNotFound, scannerID);
            }
            try
            {
                try
                {
                    // Disconnect errors are swallowed so removal always goes ahead.
                    scanner.Disconnect();
                }
                catch
                {
                }
            }
            finally
            {
                // Always remove the scanner from the list, even if disconnect fails
                // because then the scanner would no longer be accessible through the UI.
                scannerList.Remove(scanner);
            }
            updateIndices();
            return Report.Success();
        }

        public static void updateIndices()
        {
            // Indices follow list order; Save writes them, and Load sorts by them to restore the
            // order.
            for (int i = 0; i < NumScanners; i++) scannerList[i].managerIndex = i;
        }

        /// <summary>
        /// Disconnects each scanner and deletes its directory from disk; an exception part-way
        /// leaves the remaining scanners in the list.
        /// </summary>
        public static void DeleteAll()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.Disconnect();
                Files.DeleteDirectory(scanner.Dir);
            }
            scannerList.Clear();
        }

        public static void MoveScannerUp(Scanner scanner)
        {
            int index = GetScannerIndex(scanner);
            // -1 (not found) and 0 (already first) both do nothing.
            if (index < 1) return;
            scannerList.Remove(scanner);
            scannerList.Insert(index - 1, scanner);
            updateIndices();
        }

        public static void MoveScannerDown(Scanner scanner)
        {
            int index = GetScannerIndex(scanner);
            // Only the last position is checked; a scanner not in the list gives index -1, Remove
            // does nothing, and Insert(0) adds it at the front.
            if (index == NumScanners - 1) return;
            scannerList.Remove(scanner);
            scannerList.Insert(index + 1, scanner);
            updateIndices();
        }

        #endregion Scanner

        public static void DeletePresetAlignment()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.DeletePreset();
            }
        }

        public static void ResetPresetCutPlane()
        {
            foreach (Scanner scanner in scannerList)
            {
                // An all-zero normal means "no cut plane"; HasCutPlane tests exactly this.
                scanner.cutPlaneNormal = new[] { 0f, 0f, 0f };
                scanner.cutPlaneOffset = 0f;
            }
        }

        public static void ResetRotaryCalibration()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.DeleteRotaryCalibration();
            }
        }

        public static void ResetMarkerExposure()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.ClearMarkerExposure();
            }
        }

        /// <summary>
        /// should be called at the beginning of the program.
        /// </summary>
        /// <param name="rootPath">root path of this application.</param>
        public static void Init(string rootPath)
        {
            // Must come before CreateDirectories and the config check, both of which use paths
            // derived from Dir.
            Dir = rootPath;

            // CREATE NEW DIRECTORIES
            infoBase.CreateDirectories();

            // CREATE CONFIG FILE IF NOT EXIST
            if (!File.Exists(configFileFullName)) Save();

            // START TIMER
            DimTimer.Init();
        }

        public static void Connect()
        {
            // Restarted before connecting so the dim timer counts from this connection.
            DimTimer.Restart();
            foreach (Scanner scanner in scannerList)
                if (!scanner.IsConnected()) scanner.Connect();
        }

        public static bool AllConnected()
        {
            // An empty list counts as all connected.
            foreach (Scanner scanner in scannerList)
                if (!scanner.IsConnected()) return false;
            return true;
        }

        /// <summary>
        /// performs pre-scan functions for all scanners.
        /// </summary>
        /// <returns>true if success.</returns>
        public static bool PreScan()
        {
            bool ok = true;
            // Uses &= rather than stopping at the first failure, so every scanner's PreScan runs
            // even after one fails.
            foreach (Scanner scanner in scannerList) ok &= scanner.PreScan();
            return ok;
        }

        /// <summary>
        /// Increment the number of scanners being captured at this time.
        /// </summary>
        private static void ScanStarted()
        {
            // Interlocked because capture threads decrement it while the UI thread increments and
            // reads it.
            Interlocked.Increment(ref NumScannersActive);
        }

        /// <summary>
        /// Decrement the number of scanners being captured at this time.
        /// </summary>
        private static void ScanCompleted()
        {
            Interlocked.Decrement(ref NumScannersActive);
        }

        /// <summary>
        /// Finds the index of half built Capture group by name.
        /// </summary>
        /// <param name="groupedScanners">List of scanners to search.</param>
        /// <param name="groupName">The group name to search for.</param>
        /// <returns>The index the group name is found at. Otherwise -1.</returns>
        private static int FindCaptureGroup(List<CaptureGroup> groupedScanners, string groupName)
        {
            for (int i = 0; i < groupedScanners.Count; i++)
            {
                // Group names compare without case, so "Left" and "left" are one group.
                if (groupedScanners[i].GroupName.Equals(groupName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Groups enabled scanners based on their scan group.
        /// </summary>
        /// <param name="scanGroup">The group being scanned.</param>
        /// <param name="rotaryAngles">Rotary angles to scan.</param>
        /// <param name="hdr">Flag for indicating if hdr is true.</param>
        /// <param name="generateType">The type for scan generation to use.</param>
        /// <param name="preScan">Delegate that is called before the capture.</param>
        /// <param name="postScan">Delegate that is called after the capture.</param>
        /// <returns>The list of grouped scanners for captures.</returns>
        private static List<CaptureGroup> GroupScanners(
            ScanManager scanGroup,
            double[] rotaryAngles,
            bool hdr,
            Scan.GenerateType generateType,
            ScanCallback preScan,
            ScanCallback postScan)
        {
            // Group order follows the order of the first enabled scanner in each group; every
            // "default" scanner gets a group of its own.
            var groupedScanners = new List<CaptureGroup>();
            foreach (Scanner scanner in enabledScannerList)
            {
                // In hand-scan mode scanners without hand-held support are left out; in
                // external-trigger mode only the "G3Plugin" plugin is kept.
                if (PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan
                    && !scanner.IsSupportHandheld())
                {
                    continue;
                }

                if (PluggableScannerBase.Properties.Settings.Default.Scanning_ExternalTriggerEnabled
                    && !scanner.pluginID.Equals("G3Plugin"))
                {
                    continue;
                }

                // SET ROTARY ANGLES
                rotaryAngles.CopyTo(scanner.rotaryAngles, 0);
                // Copies into the scanner's existing array, which must be at least as long as
                // rotaryAngles.
                Scan scan = scanGroup.Add(scanner.scannerID);
                scan.generateType = generateType;
                // The completed callback is the counter decrement, so each finished capture frees
                // one slot under Scanning_MaxActiveScans.
                var capture = new Capture(scanner, scan, hdr, preScan, postScan, ScanCompleted);

                var groupName = scanner.group;

                // Scanner is not apart of a specific group, then it can only be in the default
                // group since the scanner's group is set when it is added to a specific scanner.
                if (string.IsNullOrEmpty(groupName))
                {
                    groupName = "default";
                }

                // Stays -1 for "default", because the OR short-circuits before FindCaptureGroup
                // runs.
                int index = -1;

                // Determine if the scanner's group name is the default or
                // if the scanner is apart of a custom group and where it is located.
                if (groupName.Equals("default", StringComparison.OrdinalIgnoreCase) ||
                    (index = FindCaptureGroup(groupedScanners, groupName)) == -1)
                {
                    // The group doesn't exist in the grouped scanners so make a new group
                    // and add this captures group to it.
                    var newCaptures = new List<Capture>();
                    newCaptures.Add(capture);
                    var newCaptureGroup = new CaptureGroup(groupName, newCaptures);

                    groupedScanners.Add(newCaptureGroup);
                }
                else if (index != -1)
                {
                    // The group exist so add this capture to that group.
                    groupedScanners[index].Captures.Add(capture);
                }
            }
            return groupedScanners;
        }

        /// <summary>
        /// Scans all enabled scanners.
        /// </summary>
        /// <param name="scanGroup">The group being scanned.</param>
        /// <param name="rotaryAngles">Rotary angles to scan.</param>
        /// <param name="hdr">Flag for indicating if hdr is true.</param>
        /// <param name="generateType">The type for scan generation to use.</param>
        /// <param name="preScan">Delegate that is called before the scan.</param>
        /// <param name="postScan">Delegate that is called after the scan.</param>
        /// <returns>0 if success, 1 if aborted, -1 if failure.</returns>
        public static int Scan(
            ScanManager scanGroup,
            double[] rotaryAngles,
            bool hdr,
            Scan.GenerateType generateType,
            ScanCallback preScan,
            ScanCallback postScan,
            bool externalTrigger = false)
        {
            // Returns 0 for success, 1 for aborted and -1 for failure; an abort wins even when
            // every capture succeeded.
            bool result = true;

            // unset flag for aborted scan
            ScanAborted = false;

            // Unset NumScannersActive
            NumScannersActive = 0;

            // An empty group list returns 0 right away, since result stays true.
            List<CaptureGroup> groupList = GroupScanners(
                scanGroup, rotaryAngles, hdr, generateType, preScan, postScan);

            // will be used to track which group to ready. This might change if skipping a group.
            for (int groupsActive = 0; groupsActive < groupList.Count; groupsActive++)
            {
                // using threads, on resume or scan, set the captures with the scannes
                // in this group to resume or scan.
                for (int capIndex = 0; capIndex < groupList[groupsActive].Captures.Count; capIndex++)
                {
                    Thread captureThread;
                    if (externalTrigger)
                    {
                        captureThread = new Thread(
                            groupList[groupsActive].Captures[capIndex].ScanExternal);
                    }
                    else
                    {
                        captureThread = new Thread(
                            groupList[groupsActive].Captures[capIndex].Scan);
                    }

                    // small delay on scanner before capture since starting captures is independant of
                    // the next operation of generation.
                    captureThread.Start();
                    // The UI thread blocks here, pumping messages, until a running capture
                    // finishes; for example, with a limit of 2 the third capture waits until one
                    // of the first two decrements the counter.
                    while (NumScannersActive >= PluggableScannerBase.Properties.Settings.Default.Scanning_MaxActiveScans)
                    {
                        Application.DoEvents();
                    }
                    ScanStarted();
                    // Incremented before the release so the capture's own decrement cannot happen
                    // first and push the count below zero.
                    groupList[groupsActive].Captures[capIndex].scheduler.Set();
                }

                // action used to wait for the end of all scanners
                Action waitEnd = null;
                for (int capIndex = 0; capIndex < groupList[groupsActive].Captures.Count; capIndex++)
                {
                    if (waitEnd == null)
                    {
                        // The lambda captures the loop variables, not their values, and is built
                        // only once, so each Task.Run reads capIndex at the moment the task runs.
                        waitEnd = () => groupList[groupsActive].Captures[capIndex].signaler.WaitOne();
                    }

                    // find the status in a different thread
                    var endTask = Task.Run(waitEnd);
                    // The UI thread keeps pumping messages so AbortScan can be called from the UI
                    // during the wait.
                    while (!endTask.IsCompleted)
                    {
                        // if aborted inform scanners
                        if (externalTrigger && ScanAborted)
                        {
                            // On abort every capture in every group is told to stop, and this
                            // repeats on each poll until the wait ends.
                            for (int group = 0; group < groupList.Count; group++)
                            {
                                for (int i = 0; i < groupList[group].Captures.Count; i++)
                                    groupList[group].Captures[i].StopScanExternal();
                            }
                        }
                        Application.DoEvents();
                    }
                }
            }

            // CLEANUP
            while (NumScannersActive > 0)
            {
                Application.DoEvents();
            }
            // Once the counter is zero, every capture that completed normally has written its
            // result.
            for (int i = 0; i < groupList.Count; i++)
            {
                for (int j = 0; j < groupList[i].Captures.Count; j++)
                {
                    result &= groupList[i].Captures[j].result;
                }
            }
            // The abort flag is checked first, so an aborted run returns 1 no matter what the
            // results were.
            if (ScanAborted) return 1;
            if (result) return 0;
            return -1;
        }

        /// <summary>
        /// Only sets a flag; Scan acts on it during the wait only when externalTrigger is true,
        /// while StartHandScan always does.
        /// </summary>
        public static void AbortScan()
        {
            ScanAborted = true;
        }

        public static int StartHandScan(ScanManager scanGroup,
            Scan.GenerateType generateType, ScanCallback preScan, ScanCallback postScan)
        {
            bool result = true;

            // unset flag for aborted scan
            ScanAborted = false;

            // Unset NumScannersActive
            NumScannersActive = 0;

            // Make an array of zeros because hand scan doesn't use rotary angles.
            double[] rotaryAngles = new double[4];

            List<CaptureGroup> groupList = GroupScanners(
                scanGroup, rotaryAngles, false, generateType, preScan, postScan);

            // If there are zero groups available then no scanners are available
            // so no scan can be performed.
            if (groupList.Count == 0)
            {
                // Unlike Scan, having no eligible scanner counts as failure here.
                return -1;
            }

            // To hand scan you need at least 1 camera so this will work.
            // using threads, on resume or scan, set the captures with the scannes
            // in this group to resume or scan.
            for (int capIndex = 0; capIndex < groupList[0].Captures.Count; capIndex++)
            {
                Thread captureThread = new Thread(
                    groupList[0].Captures[capIndex].HandScan);

                // small delay on scanner before capture since starting captures is independant of
                // the next operation of generation.
                captureThread.Start();
                while (NumScannersActive >= PluggableScannerBase.Properties.Settings.Default.Scanning_MaxActiveScans)
                {
                    Application.DoEvents();
                }
                ScanStarted();
                groupList[0].Captures[capIndex].scheduler.Set();
            }

            // action used to wait for the end of all scanners
            Action waitEnd = null;
            for (int capIndex = 0; capIndex < groupList[0].Captures.Count; capIndex++)
            {
                if (waitEnd == null)
                {
                    waitEnd = () => groupList[0].Captures[capIndex].signaler.WaitOne();
                }

                // find the status in a different thread
                var endTask = Task.Run(waitEnd);
                // HandScan sets no signaler itself; the wait ends only through StopHandScan, or
                // when the engine reports a completed capture for that scanner.
                while (!endTask.IsCompleted)
                {
                    // if aborted inform scanners
                    if (ScanAborted)
                    {
                        for (int i = 0; i < groupList[0].Captures.Count; i++)
                            groupList[0].Captures[i].StopHandScan();
                    }
                    Application.DoEvents();
                }
                groupList[0].Captures[capIndex].StopHandScan();
            }

            // CLEANUP
            while (NumScannersActive > 0)
            {
                Application.DoEvents();
            }
            for (int i = 0; i < groupList.Count; i++)
            {
                for (int j = 0; j < groupList[i].Captures.Count; j++)
                {
                    result &= groupList[i].Captures[j].result;
                }
            }
            if (ScanAborted) return 1;
            if (result) return 0;
            return -1;
        }

        public static bool HandScanPostWork(ScanManager group, bool ignoreCutplane)
        {
            foreach (Scanner scanner in scannerList)
            {
                // Returns after the first scanner that supports hand-held scanning; false when
                // there is none.
                if (scanner.IsSupportHandheld())
                {
                    return scanner.HandScanPostWork(group, ignoreCutplane);
                }
            }
            return false;
        }

        public static bool CleanUpHandScan()
        {
            foreach (Scanner scanner in scannerList)
            {
                // The hand-held helpers below act only on the first scanner that supports
                // hand-held scanning, and return false when there is none.
                if (scanner.IsSupportHandheld())
                {
                    return scanner.CleanUpHandScan();
                }
            }
            return false;
        }

        public static bool RemovePreviousIFS(ref string err)
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsSupportHandheld())
                {
                    return scanner.RemovePreviousIFS(ref err);
                }
            }
            return false;
        }

        public static void HandScanCameraMoveToggle()
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsSupportHandheld())
                {
                    // Unlike the others, this toggles every hand-held scanner.
                    scanner.HandScanCameraMoveToggle();
                }
            }
        }

        public static bool IsHandscanPaused()
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsSupportHandheld())
                {
                    return scanner.IsHandscanPaused();
                }
            }
            return false;
        }

        public static bool PauseHandScan()
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsSupportHandheld())
                {
                    return scanner.PauseHandScan();
                }
            }
            return false;
        }

        public static bool ResumeHandScan()
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsSupportHandheld())
                {
                    return scanner.ResumeHandScan();
                }
            }
            return false;
            }

        /// <summary>
        /// performs post-scan functions for all scanners.
        /// </summary>
        /// <returns>true if success.</returns>
        public static bool PostScan()
        {
            bool ok = true;
            foreach (Scanner scanner in scannerList)
            ok &= scanner.PostScan();
            return ok;
        }

        /// <summary>
        /// called when program ends, saves 3DPs as necessary and disconnects.
        /// </summary>
        public static void Exit()
        {
            // STOP TIMER
            DimTimer.ShutDown();

            // DISCONNECT SCANNERS
            foreach (Scanner scanner in scannerList)
            {
                // Each scanner is saved before it is disconnected, and the list is then emptied,
                // so a second Exit does nothing to the scanners.
                scanner.Save();
                scanner.Disconnect();
            }
            scannerList.Clear();
        }

        // CALIBRATION

        public static bool IsCalibrated()
        {
            bool any = false;
            foreach (Scanner scanner in scannerList)
            {
                if (!scanner.IsCalibrated()) return false;
                any = true;
            }
            // An empty list is not calibrated.
            return any;
        }

        public static bool IsRotaryCalibrated()
        {
            // Never set, so this returns false unless some scanner is rotary calibrated; an empty
            // list gives false.
            bool any = false;
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsRotaryCalibrated()) return true;
            }
            return any;
        }

        // CONFIG

        /// <summary>
        /// Save the scanner manager state.
        /// </summary>
        /// <returns>True if state saved, otherwise false.</returns>
        public static bool Save()
        {
            // The manager file is written before the per-scanner files; if it fails no scanner is
            // saved.
            if (string.IsNullOrEmpty((configFileFullName))) return false;
            if (!infoBase.Save()) return false;
            foreach (Scanner scanner in scannerList) scanner.Save();
            return true;
        }

        public static bool Load()
        {
            if (string.IsNullOrEmpty((configFileFullName)) || !File.Exists(configFileFullName))
                return false;
            if (!infoBase.Load()) return false;
            // Each subfolder whose scanner type can be read becomes a scanner; others are skipped.
            string[] scannerDirs = Files.SortDirectoriesByName(Files.GetDirectoriesPattern(Dir, "*"));
            foreach (string scannerDir in scannerDirs)
            {
                string type = Scanner.GetScannerType(scannerDir);
                if (string.IsNullOrEmpty(type)) continue;
                // Not AddScanner: its updateIndices would overwrite the indices already loaded.
                Scanner scanner = PluginManager.CreateScanner(type, scannerDir);
                if (scanner == null)
                {
                    Report.Warning(Errors.Scanner_CreateFail, type);
                    continue;
                }
                scannerList.Add(scanner);
                // A scanner that fails to load stops the whole load, and the scanners added so far
                // stay in the list.
                if (!scanner.Load()) return false;
            }
            // Directory order only builds the list; the saved managerIndex values set the final
            // order, and updateIndices then closes any gaps.
            scannerList.Sort((s1, s2) => s1.managerIndex.CompareTo(s2.managerIndex));
            updateIndices();
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Imported);
            return true;
        }

        /// <summary>
        /// Saves the exposure state of every scanner to memory.
        /// </summary>
        public static void SaveState()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.SaveExposureState();
            }
        }

        /// <summary>
        /// Restores the exposure state of every scanner from memory.
        /// </summary>
        public static void RestoreState()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.RestoreExposureState();
            }
        }

        /// <summary>
        /// Increment the exposure for all the scanners.
        /// </summary>
        /// <param name="nSteps">The number of steps to increment the exposure.</param>
        public static void IncrementExposure(int nSteps)
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.IncrementExposure(nSteps);
            }
        }

        /// <summary>
        /// Determine if any scanner has a preset alignment.
        /// </summary>
        /// <returns>True if a preset is found, otherwise false.</returns>
        public static bool HasPresetAlignment()
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.IsPreset)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if any scanner has a cut plane set from a preset alignment.
        /// </summary>
        /// <returns>True if a cut plane exist, otherwise false.</returns>
        public static bool HasCutPlane()
        {
            foreach (Scanner scanner in scannerList)
            {
                // Reads all three components, so every scanner's cutPlaneNormal must have at least
                // three elements.
                if(scanner.cutPlaneNormal[0] != 0.0f
                    || scanner.cutPlaneNormal[1] != 0.0f
                    || scanner.cutPlaneNormal[2] != 0.0f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if any scanner has marker exposure values.
        /// </summary>
        /// <returns>True if marker exposure exist, otherwise false.</returns>
        public static bool HasMarkerExposure()
        {
            foreach (Scanner scanner in scannerList)
            {
                if (scanner.HasMarkerExposure())
                {
                    return true;
                }
            }
            return false;
        }

        // SCAN
        /// <summary>
        /// Saves the video state of every video scanner to memory.
        /// Also stops the live video.
        /// </summary>
        public static void SaveVideoState()
        {
            foreach (Scanner scanner in scannerList)
            {
                scanner.SaveVideoState();
                // The projector state is saved before the video stops, so RestoreVideoState can
                // bring both back.
                scanner.SaveProjectorState(true);
                scanner.StopVideo();
            }
        }

        /// <summary>
        /// Restores the video state of every video scanner from memory and
        /// starts the live video.
        /// </summary>
        [ProfileOnly]
        public static void RestoreVideoState()
        {
            using (Tracker T = new Tracker())
            {
                foreach (Scanner scanner in scannerList)
                {
                    // The projector is restored before the video, the reverse of the save order,
                    // and listeners are told each scanner's settings changed.
                    scanner.RestoreProjectorState();
                    scanner.RestoreVideoState();
                    EngineHandler.CallScannerSettingChanged(scanner.scannerID);
                }
            }
        }

        /// <summary>
        /// Dim the active projector being used.
        /// </summary>
        public static bool DimProjector()
        {
            bool result = false;
            foreach (Scanner scanner in scannerList)
            {
                // LIVE PREVIEW BUG
                // this special case is needed since when changing the projector to black
                // makes it impossible to stop live preview on G3, G2, and Gocator
                // However, it still doesn't work. But on G2, and G3, we may need to specify which video.
                if (scanner.pluginID.Equals("G3Plugin") || 
                    scanner.pluginID.Equals("G2Plugin") ||
                    scanner.pluginID.Equals("GocatorPlugin"))
                {
                    // Video on these plugin types is stopped before the pattern changes to black.
                    if (scanner.IsConnected() && scanner.IsVideoRunning())
                        scanner.StopVideo();
                }

                // dim the projector
                if (scanner.GetPattern() != Messages.UI_Black)
                    result |= scanner.SetPattern(Messages.UI_Black);
            }
            return result;
        }

        #endregion Methods
    }

}
