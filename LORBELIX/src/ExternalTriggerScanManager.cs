using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Common;
using PluggableScannerBase;
using System.Threading;

namespace LORBELIX
{
    /// <summary>
    /// Defines a manager class to manage a live scanning state.
    /// </summary>
    public class ExternalTriggerScanManager
    {
        #region delegates
        // The delegate of the event.
        public delegate void LiveScanEvent();
        #endregion

        #region private fields
        private static string scannerID;

        private static List<string> scanGroups;

        private static ManualResetEvent scanEvent;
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
        /// Stops the external Trigger Scanning
        /// </summary>
        /// <returns><code>true</code> if scanning was active, otherwise <code>false</code>.</returns>
        public static bool Stop(out List<string> newGroups)
        {
            // Marks groups created by trigger scan
            newGroups = new List<string>();
            // Stop returns false with an empty list when scanning was not active, so callers can
            // always use newGroups safely.
            if (!isActive)
                return false;
       
            // The state is cleared before the abort, so the scan loop ends after the scan in
            // progress instead of starting another one.
            isActive = false;
        
            ScannerManager.AbortScan();

            // The list is copied while ScanLoop may still be adding to it, so a scan that
            // completes after the abort may not appear in the result.
            newGroups.AddRange(scanGroups);
            return true;
        }
        /// <summary>
        /// Starts external Trigger Scanning
        /// </summary>
        /// <returns><code>true</code> if started, <code>false</code> if already active.</returns>
        public static bool Start()
        {
            if (isActive)
                return false;
            
            isActive = true;

            scanGroups = new List<string>();
                      // The loop runs on a thread-pool task, and each scan is pushed back onto the
                      // engine handler's thread.
                      Task.Factory.StartNew(() => ScanLoop());
            return true;
        }

        /// <summary>
        /// Keep scanning in a loop. On abort (Done earlier), it breaks the scanning loop.
        /// </summary>
        private static void ScanLoop()
        {
            try
            {
                // Keep scanning if active and not aborted earlier
                while (isActive && !UIHook.abort)
                {
                    bool ret = false;
                    // Run ScanWithSettings in the engine handler's thread context.
                    EngineHandler.InvokeIfRequired(() =>
                    {
                        List<string> resultGroups;
                        ret = Engine.ScanWithSettings(out resultGroups, true);
                        if (ret)
                        {
                            // AddRange runs inside the invoked delegate, on the same thread as the
                            // scan that produced the groups.
                            scanGroups.AddRange(resultGroups);
                        }
                    });
                    // Any failed scan ends the loop, and the finally block then marks scanning
                    // inactive and raises Stopped.
                    if (!ret)
                        break;
                }
            }
            finally
            {
                isActive = false;
            }
        }
    }
}
