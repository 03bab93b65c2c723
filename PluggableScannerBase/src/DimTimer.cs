/*
 * Dims the projectors after a period with no engine activity. A one-second timer checks how long
 * ago an idle clock was last reset, and every subscribed engine event calls Restart, which resets
 * that clock and clears the dimmed flag. Once the configured timeout has passed while the
 * application is not busy, a tick dims once and keeps the dimmed flag set until the next Restart.
 * The timer runs only after Init, and ShutDown stops it and waits for any tick still in progress.
 */
namespace PluggableScannerBase
{
    using PluggableScannerBase.Properties;
    using System;
    using System.Timers;
    using System.Threading;
    using Common;

    public static class DimTimer
    {

        /// <summary>
        /// Guarded by _DimLock because Restart and the timer tick run on different threads.
        /// </summary>
        private static DateTime _DimStart = DateTime.Now;
        private static System.Timers.Timer _DimTimer = null;
        private static object _DimLock = new object();
        /// <summary>
        /// Set once dimming has been attempted; while it is set, ticks return at once until Restart
        /// clears it.
        /// </summary>
        private static volatile bool _DimEnabled = false;
        /// <summary>
        /// Marks a tick in progress, so overlapping timer callbacks return early and ShutDown can
        /// wait for the tick to finish.
        /// </summary>
        private static volatile bool _DimRunning = false;
        /// <summary>
        /// Set during the dimming step, so engine events raised while dimming do not reset the
        /// clock and clear the dimmed flag straight away.
        /// </summary>
        private static volatile bool _IgnoreRestart = false;

        #region Event Handlers

        private static void EngineHandler_ScannerPreSettingChange(string scannerID)
        {
            Restart();
        }

        private static void EngineHandler_VideoChanged(string scannerID)
        {
            Restart();
        }

        private static void EngineHandler_ScannerSettingChanged(string scannerID)
        {
            Restart();
        }

        private static void EngineHandler_ScannerConnectionChanged(string scannerID)
        {
            Restart();
        }

        private static void EngineHandler_ProjectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate)
        {
            Restart();
        }

        private static void EngineHandler_NewScanner()
        {
            Restart();
        }

        private static void EngineHandler_CaptureCompleted(string scannerID)
        {
            Restart();
        }

        private static void EngineHandler_JobEnded()
        {
            Restart();
        }

        private static void EngineHandler_JobStarted()
        {
            Restart();
        }

        private static void EngineHandler_EngineInit(object sender, EventArgs e)
        {
            Restart();
        }

        private static void EngineHandler_EngineShutdown(object sender, EventArgs e)
        {
            Restart();
        }

        private static void EngineHandler_CalibrationUpdate(EngineHandler.CalibrationEventState state, string scannerID)
        {
            Restart();
        }

        #endregion

        public static void Init()
        {
            _DimTimer = new System.Timers.Timer(1000);
            _DimTimer.AutoReset = true;
            _DimTimer.Elapsed += DimTimer_Elapsed;
            _DimTimer.Start();

            EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;
            EngineHandler.CaptureCompleted += EngineHandler_CaptureCompleted;
            EngineHandler.EngineInit += EngineHandler_EngineInit;
            EngineHandler.EngineShutdown += EngineHandler_EngineShutdown;
            EngineHandler.JobEnded += EngineHandler_JobEnded;
            EngineHandler.JobStarted += EngineHandler_JobStarted;
            EngineHandler.NewScanner += EngineHandler_NewScanner;
            EngineHandler.ProjectUpdate += EngineHandler_ProjectUpdate;
            EngineHandler.ScannerConnectionChanged += EngineHandler_ScannerConnectionChanged;
            EngineHandler.ScannerPreSettingChange += EngineHandler_ScannerPreSettingChange;
            EngineHandler.ScannerSettingChanged += EngineHandler_ScannerSettingChanged;
            EngineHandler.VideoChanged += EngineHandler_VideoChanged;
        }

        public static void ShutDown()
        {
            if (_DimTimer == null)
            {
                return;
            }

            _DimTimer.Stop();
            // Waits for a running tick to finish, since a timer callback can still be executing
            // after Stop.
            while(_DimRunning)
            {
                Thread.Sleep(1);
            }
            _DimTimer = null;
        }

        public static void Restart()
        {
            if (_IgnoreRestart)
            {
                return;
            }

            lock (_DimLock)
            {
                _DimStart = DateTime.Now;
                _DimEnabled = false;
            }
        }

        private static void DimTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_DimRunning || _DimEnabled)
            {
                return;
            }

            _DimRunning = true;
            try
            {
                // A timeout of zero or less turns dimming off; the finally block still clears the
                // flags.
                if (Settings.Default.Projectors_DimTimeout <= 0)
                {
                    return;
                }

                DateTime start;
                lock (_DimLock)
                {
                    start = _DimStart;
                }

                if (!Utility.AppMonitor.IsBusy())
                {
                    // For example, with a 300-second timeout, a tick 300.5 seconds after the last
                    // reset dims, provided the application is not busy.
                    if ((DateTime.Now - start).TotalSeconds > Settings.Default.Projectors_DimTimeout)
                    {
                        // Set before DimProjector is called and kept even if it returns false, so
                        // a failed dim is not retried until the next Restart; only a successful
                        // dim raises the trigger event.
                        _DimEnabled = true;
                        _IgnoreRestart = true;
                        if (ScannerManager.DimProjector())
                        {
                            EngineHandler.CallDimTriggered();
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early return, so later ticks and Restart calls
                // are never blocked.
                _DimRunning = false;
                _IgnoreRestart = false;
            }
        }
    }
}
