using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;

using Common;
using PluggableScannerBase;

namespace LORBELIX
{
    /// <summary>
    /// Live scan: watches the live video of the first scanner's first camera and scans each time
    /// the object has moved and then held still. A frame is in motion when more than
    /// Scanning_MotionDetector_ImageThreshold of the sampled pixels changed; a pixel changed when
    /// its grey value moved by more than a threshold that runs from MinPixelThreshold for dark
    /// pixels to MaxPixelThreshold for bright ones, and pixels that stay below MinIntensity or above
    /// MaxIntensity are not counted.
    /// </summary>
    public class LiveScanManager
    {
        public delegate void LiveScanEvent();

        public static event LiveScanEvent Started;
        public static event LiveScanEvent Stopped;
        // Raised when motion is seen; the view then shows the wait for the object to hold still.
        public static event LiveScanEvent MotionStarted;

        /// <summary>Milliseconds shown by the wait progress; the scan starts once MotionWaitTime * 1.5 reaches it.</summary>
        public static readonly double MaxMotionWaitTime = 1500;

        private static string scannerID;
        private static List<string> scanGroups = new List<string>();
        private static byte[] previousFrame;
        private static DateTime lastMotion;
        private static bool scanning;

        /// <summary>True from the moment motion is seen until the scan starts.</summary>
        public static bool IsMotionTimerRunning { get; private set; }

        /// <summary>Milliseconds the object has held still since the last motion.</summary>
        public static double MotionWaitTime
        {
            get { return IsMotionTimerRunning ? (DateTime.Now - lastMotion).TotalMilliseconds : 0; }
        }

        private static bool _isActive;
        public static bool isActive
        {
            get { return _isActive; }
            private set
            {
                if (_isActive == value) return;
                _isActive = value;
                var eventHandler = _isActive ? Started : Stopped;
                if (eventHandler != null) EngineHandler.InvokeIfRequired(() => eventHandler());
            }
        }

        public static void Init()
        {
            EngineHandler.CalibrationUpdate += (state, id) =>
            {
                if (state == EngineHandler.CalibrationEventState.Completed || state == EngineHandler.CalibrationEventState.Failed
                    || state == EngineHandler.CalibrationEventState.Aborted)
                    Stop(out _);
            };
            EngineHandler.ScannerConnectionChanged += id =>
            {
                var scanner = ScannerManager.GetScannerByID(scannerID);
                if (isActive && (scanner == null || !scanner.IsConnected())) EngineHandler.BeginInvoke(() => Stop(out _));
            };
        }

        public static bool Start()
        {
            if (isActive) return false;
            var scanner = ScannerManager.GetFirstScanner();
            if (scanner == null || !scanner.IsConnected()) return Report.Error(Common.Resources.Errors.NoScannersLoaded);
            scannerID = scanner.scannerID;
            scanGroups = new List<string>();
            IsMotionTimerRunning = false;
            previousFrame = null;
            if (!VideoManager.AddListener(scannerID, 0, OnFrame)) return false;
            isActive = true;
            return true;
        }

        /// <summary>Stops live scanning; newGroups gets the groups scanned since it started.</summary>
        public static bool Stop(out List<string> newGroups)
        {
            newGroups = new List<string>();
            if (!isActive) return false;
            VideoManager.RemoveListener(scannerID, 0, OnFrame);
            if (IsMotionTimerRunning) IPCManager.IPC_MotionStoppedCallback(ScannerName, false);
            IsMotionTimerRunning = false;
            isActive = false;
            newGroups.AddRange(scanGroups);
            return true;
        }

        private static string ScannerName
        {
            get
            {
                var scanner = ScannerManager.GetScannerByID(scannerID);
                return scanner == null ? scannerID : scanner.ScannerName;
            }
        }

        private static void OnFrame(Bitmap bmp)
        {
            if (!isActive || scanning || bmp == null) return;
            var frame = greyValues(bmp);
            bool motion = previousFrame != null && previousFrame.Length == frame.Length && changedFraction(previousFrame, frame)
                          > Common.Properties.Settings.Default.Scanning_MotionDetector_ImageThreshold;
            previousFrame = frame;

            if (motion)
            {
                lastMotion = DateTime.Now;
                if (IsMotionTimerRunning) return;
                IsMotionTimerRunning = true;
                IPCManager.IPC_MotionDetectedCallback(ScannerName);
                playSound(() => Properties.Resources.sfx_beat);
                // raised once this frame's timer tick has returned: the wait its handler shows lasts until a later frame
                // (Mono fires no timer tick while the same timer's tick runs)
                EngineHandler.BeginInvoke(() => MotionStarted?.Invoke());
            }
            else if (IsMotionTimerRunning && MotionWaitTime * 1.5 >= MaxMotionWaitTime)
            {
                IsMotionTimerRunning = false;
                IPCManager.IPC_MotionStoppedCallback(ScannerName, true);
                scanning = true;
                Task.Factory.StartNew(scan);
            }
        }

        private static void scan()
        {
            try
            {
                // the wait for the object to hold still is a job too: it ends first, as the progress dialog shows one job
                while (JobBase.currentRunningJob != null) System.Threading.Thread.Sleep(50);
                EngineHandler.InvokeIfRequired(() =>
                {
                    playSound(() => Properties.Resources.sfx_capture);
                    List<string> groups;
                    Engine.ScanWithSettings(out groups, true);
                    if (groups != null) scanGroups.AddRange(groups);
                });
            }
            finally
            {
                previousFrame = null;
                scanning = false;
            }
        }

        /// <summary>The grey value of every StepSize-th pixel in each direction.</summary>
        private static byte[] greyValues(Bitmap bmp)
        {
            int step = Math.Max(1, Common.Properties.Settings.Default.Scanning_MotionDetector_StepSize);
            var values = new List<byte>();
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var row = new byte[data.Stride];
                for (int y = 0; y < bmp.Height; y += step)
                {
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, data.Stride);
                    for (int x = 0; x < bmp.Width; x += step)
                        values.Add((byte)((row[3 * x] * 29 + row[3 * x + 1] * 150 + row[3 * x + 2] * 77) >> 8));
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
            return values.ToArray();
        }

        private static double changedFraction(byte[] before, byte[] after)
        {
            var s = Common.Properties.Settings.Default;
            int counted = 0, changed = 0;
            for (int i = 0; i < after.Length; i++)
            {
                int a = before[i], b = after[i];
                if ((a < s.Scanning_MotionDetector_MinIntensity && b < s.Scanning_MotionDetector_MinIntensity)
                    || (a > s.Scanning_MotionDetector_MaxIntensity && b > s.Scanning_MotionDetector_MaxIntensity))
                    continue;
                counted++;
                double threshold = s.Scanning_MotionDetector_MinPixelThreshold
                                   + (s.Scanning_MotionDetector_MaxPixelThreshold - s.Scanning_MotionDetector_MinPixelThreshold) * Math.Max(a, b) / 255.0;
                if (Math.Abs(a - b) > threshold) changed++;
            }
            return counted == 0 ? 0 : (double)changed / counted;
        }

        private static void playSound(Func<System.IO.Stream> sound)
        {
            if (!Properties.Settings.Default.Scanning_MotionDetector_EnableAudio) return;
            using (var player = new System.Media.SoundPlayer(sound())) player.Play();
        }
    }
}
