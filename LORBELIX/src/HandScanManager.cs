using Common;
using PluggableScannerBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LORBELIX
{
    /// <summary>
    /// Defines a manager class that manages handheld scan state.
    /// </summary>
    public class HandScanManager
    {
        #region delegates
        // The delegate of the event.
        public delegate void LiveScanEvent();
        #endregion

        #region private fields
        /// <summary>
        /// This holds the ID of the scanner in use while the scan is active, and it is cleared
        /// whenever the scan stops or the first scanner changes.
        /// </summary>
        private static string scannerID;

        private static List<string> scanGroups;

        /// <summary>
        /// This event is signalled when no hand scan download is in progress; Stop waits on it.
        /// </summary>
        private static ManualResetEvent scanEvent;

        private static Thread scanThread;

        #endregion
        #region defining events
        // The event to raise when scanning becomes active.
        public static event LiveScanEvent Started;
        // The event to raise when scanning becomes inactive.
        public static event LiveScanEvent Stopped;
        #endregion
        #region properties

        private static bool _isActive;

        // Defines the enabled state of this class
        public static bool isActive
        {
            get
            {
                return _isActive;
            }
            private set
            {
                // Only a change of state raises an event and updates the scanner
                if (_isActive == value)
                {
                    return;
                }

                _isActive = value;
                // The delegate is captured before the invoke, so the handler that runs matches the
                // new state even if another change follows.
                var eventHandler = _isActive ? Started : Stopped;

                if (eventHandler != null)
                {
                    EngineHandler.InvokeIfRequired(() => eventHandler());
                }

                UpdateLiveScanner();
            }
        }

        #endregion

        /// <summary>
        /// Initializes this static class and registers the callbacks required for it to function properly.
        /// </summary>
        public static void Init()
        {
            // The event starts signalled, so a Stop before any scan has begun does not block.
            scanEvent = new ManualResetEvent(true);
            // Register the required callbacks.
            EngineHandler.CalibrationUpdate += OnCalibrationUpdate;
            EngineHandler.ScannerConnectionChanged += OnScannerConnectionChanged;
            EngineHandler.ScannerPreSettingChange += OnScannerPreSettingChange;
        }

       
        #region event and update handling
        private static void OnScannerPreSettingChange(string scannerId)
        {
        }

        private static void OnScannerConnectionChanged(string scannerId)
        {
            if (!isActive)
                return;
            // May disable live scanning
            var scanner = ScannerManager.GetScannerByID(scannerID);
            if (scanner == null || !scanner.IsConnected())
            {
                // Stop the current scanning
                EngineHandler.BeginInvoke(() => { isActive = false; });
            }
        }

        private static void OnCalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // When calibration ends, scanning is stopped
            switch (state)
            {
                case EngineHandler.CalibrationEventState.Completed:
                case EngineHandler.CalibrationEventState.Failed:
                case EngineHandler.CalibrationEventState.Aborted:
                    isActive = false;
                    break;
            }
        }

        private static void UpdateLiveScanner()
        {
            // Take into account what the current scanner is
            var scanner = ScannerManager.GetFirstScanner();

            // scannerID may be null, so Equals is called on the scanner's ID, never on the stored
            // field.
            if (!isActive || scanner == null || !scanner.scannerID.Equals(scannerID))
            {
                // Forget the target scanner if it is not the current scanner
                if (!String.IsNullOrWhiteSpace(scannerID))
                {
                    scannerID = null;
                }
            }

            if (isActive && scanner != null)
            {
                scannerID = scanner.scannerID;

            }
        }
        #endregion
        /// <summary>
        /// Stops the hand scan
        /// </summary>
        /// <returns><code>true</code> if no scan is running or it ended in time, otherwise <code>false</code>.</returns>
        public static bool Stop()
        {
            if (!isActive)
                return true;
        
            ScannerManager.AbortScan();

            // Stop waits at most 20 seconds (20000 ms) for the hand scan to return after the
            // abort; on timeout it reports false while the scan may still be running.
            if (!scanEvent.WaitOne(20000))
                return false;

            return true;
        }
        /// <summary>
        /// Starts Hand scanning
        /// </summary>
        /// <returns><code>true</code> if started, <code>false</code> if already active.</returns>
        public static bool Start()
        {
            if (isActive)
                return false;
            
            isActive = true;

            scanGroups = new List<string>();

            scanThread = new Thread(new ThreadStart(ScanThread));
            scanThread.Start();

            return true;
        }
        /// <summary>
        /// Checks if the Hand Scanning is paused
        /// </summary>
        public static bool IsPaused()
        {
            return ScannerManager.IsHandscanPaused();
        }

        /// <summary>
        /// Pauses Hand Scanning
        /// </summary>
        public static bool Pause()
        {
            return ScannerManager.PauseHandScan();
        }

        /// <summary>
        /// Resumes Hand Scanning
        /// </summary>
        public static bool Resume()
        {
            return ScannerManager.ResumeHandScan();
        }

        #region remove ifs
        public static bool RemovePreviousIFS(ref string err)
        {
            if (!isActive)
                return false;

            bool retVal = ScannerManager.RemovePreviousIFS(ref err);

            return retVal;
        }
        #endregion
        /// <summary>
        /// Methods which manages the hand Scanning thread.
        /// Processes each IFS as it is downloaded from the scanner
        /// </summary>
        private static void ScanThread()
        {
            
            Scanner scanner = null;

            //find the the handheld scanner
            foreach (Scanner s in ScannerManager.scannerList)
            {
                // Only the first scanner that supports handheld scanning is used, even when
                // several are connected.
                if (s.IsSupportHandheld())
                {
                    scanner = s;
                    break;
                }
            }
            if (scanner == null) //no handheld scanner found, so abort
            {
                isActive = false;
                return;
            }
            //are we currently streaming video
            var doStreamAgain = scanner.IsVideoRunning();
            //stop streaming
            try
            {
                // The event is reset before video stops and HandScan starts, so a Stop issued
                // during the scan blocks until HandScan returns.
                scanEvent.Reset();

                bool ret = false;
                scanner.StopVideo();

                ret = Engine.HandScan();

                // The event is signalled as soon as HandScan returns, before post-processing, so
                // Stop can return while PostHandScan is still running.
                scanEvent.Set();

                // Process the scanned files
                List<string> groups = new List<string>();
                if (ret)
                {
                    Engine.PostHandScan(ref groups);
                    scanGroups.AddRange(groups);
                }
                else
                {
                    EngineHandler.CallHandScanEnd();
                }
            }
            finally
            {
                // Video restarts only if it was running before the scan, which restores the
                // scanner's previous state.
                if (doStreamAgain)
                    scanner.StartVideo();

                // Clearing the active state here raises Stopped on every exit path, including
                // exceptions thrown by the scan.
                isActive = false;
                scanEvent.Set();
            }
        }

    }
}
