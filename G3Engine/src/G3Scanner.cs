/*
 * Drives a 3D sensor through the Go SDK as a pluggable scanner. It connects the sensor and
 * switches it between free-running preview video, software-triggered or input-triggered surface
 * scans, and single-shot lens captures. A single data handler, ScanDataHandler, receives every
 * message set from the sensor. It writes surface data to the raw mesh and texture paths that the
 * scan methods store beforehand, fills double-buffered camera images for video, and applies
 * auto-exposure results. Scan and capture methods block on events that the handler sets. Video
 * pause and resume are serialized through a shared state signal, and exposure values are kept here
 * at one thousandth of the sensor's values.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Lmi3d.GoSdk;
using Lmi3d.GoSdk.Messages;
using Lmi3d.GoSdk.Outputs;
using PluggableScannerBase;

namespace G3Engine
{
    public class G3Scanner : PluggableScannerBase.Scanner
    {
        /// <summary>
        /// Double buffer for one camera's video frames. The data handler fills WriteBuffer while
        /// holding WriteLock, and readers clone ReadBuffer while holding ReadLock. Because only the
        /// brief swap holds both locks, a reader never sees a half-written frame, and a writer is
        /// not blocked for the length of a read.
        /// </summary>
        protected class CameraBuffer
        {
            public Bitmap ReadBuffer;
            public Bitmap WriteBuffer;
            public Object ReadLock = new Object();
            public Object WriteLock = new Object();
            public readonly ManualResetEvent BufferWrittenEvent = new ManualResetEvent(false);

            public CameraBuffer()
            {
            }

            /// <summary>
            /// Exchanges the two bitmaps so the newly written frame becomes readable and the old
            /// readable frame is reused for the next write. Locks are always taken WriteLock first
            /// and then ReadLock. ProcessVideoImage already holds WriteLock when it calls this,
            /// which works because Monitor locks are reentrant on the same thread.
            /// </summary>
            public void SwapBuffers()
            {
                lock (WriteLock)
                {
                    Bitmap prevReadBuffer;
                    lock (ReadLock)
                    {
                        prevReadBuffer = ReadBuffer;
                        ReadBuffer = WriteBuffer;
                        WriteBuffer = prevReadBuffer;
                    }

                    BufferWrittenEvent.Set();
                }
            }
        }

        /// <summary>
        /// Address fields are kept as strings. SetNetworkInfo parses them with KIpAddress.Parse,
        /// and GetNetworkInfo fills them from the sensor's address objects.
        /// </summary>
        public class NetworkInformation
        {
            public string IPAddress;
            public string Mask;
            public string Gateway;
            public bool UseDHCP;

            public NetworkInformation()
            {
            }
        }

        /// <summary>
        /// The integer values are cast straight to GoOcclusionReductionAlg in
        /// RestoreDefaultSettings, so they must line up with that enumeration.
        /// </summary>
        private enum ReduceOcclusionMode
        {
            Standard = 0,
            HighQuality = 1
        };

        /// <summary>
        /// Upper bounds for waits. State tasks may take up to 120 s to finish before a flush gives
        /// up, and a triggered scan or lens capture waits 10 s per event.
        /// </summary>
        private const int stateSignalTimeout = 120 * 1000; // milliseconds
        private const int captureTimeout = 10 * 1000; // milliseconds
        private GoSensor Sensor;
        private GoAccelerator Accelerator;

        /// <summary>
        /// Set by ScanDataHandler once a surface message has been written to disk. The scan methods
        /// reset it right before Sensor.Start and then wait on it.
        /// </summary>
        private readonly ManualResetEvent ScanReceivedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Starts out set. AutoSetExposure resets it, and ScanDataHandler sets it again when a
        /// finished exposure calibration arrives.
        /// </summary>
        public ManualResetEvent AutoExpsoureEvent = new ManualResetEvent(true);
        /// <summary>
        /// Index 0 and index 1 match the CameraIndex carried by video messages. Any other index is
        /// rejected both when frames arrive and when images are read.
        /// </summary>
        private readonly CameraBuffer[] CameraBuffers = new CameraBuffer[2];
        private readonly ManualResetEvent[] VideoReceivedEvent = new ManualResetEvent[2];

        private bool VideoRunning;
        /// <summary>
        /// Records in PreScan whether video had to be paused, so PostScan restarts it only in that
        /// case.
        /// </summary>
        private bool WasVideoRunning;
        /// <summary>
        /// Set from another thread by AbortScanExternal. It is polled by the wait loop in
        /// ExternalTriggerScan, which clears it at the start of each call.
        /// </summary>
        private bool ScanAborted;
        /// <summary>
        /// Starts out set, meaning no state task is running. StartStateTask resets it around its
        /// action, and FlushStateTasks waits for it.
        /// </summary>
        private ManualResetEvent stateSignaler = new ManualResetEvent(true);

        public ManualResetEvent ScanEvent = new ManualResetEvent(false);

        /// <summary>
        /// Restarted just before the software trigger in _Scan and stopped in ScanDataHandler, so
        /// the reported capture time covers trigger to data arrival.
        /// </summary>
        private Stopwatch captureTimer = new Stopwatch();
        /// <summary>
        /// Target paths for the current scan. They are written by the scan methods before
        /// Sensor.Start and read by ScanDataHandler on the data thread. Empty or whitespace paths
        /// stop the handler from writing a mesh or texture.
        /// </summary>
        private string CurrentRawMesh;
        private string CurrentTexturePath;

        public override Caps caps
        {
            get { return Caps.SCAN | Caps.VIDEO | Caps.EXPOSURE | Caps.PATTERNS | Caps.REDUCE_OPTICAL_OCCLUSION | Caps.NETWORK_CONFIGURATION; }
        }

        public readonly string[] NoPattern = { Common.Resources.Messages.UI_White };
        public readonly string[] FocusPattern = { Common.Resources.Messages.UI_White, Common.Resources.Messages.UI_Focus };

        /// <summary>
        /// Base exposure in this class's units, which are the sensor's exposure value divided by
        /// 1000. HDR steps start here and high-exposure mode adds hdrExposureSize to it.
        /// </summary>
        [InfoField("Exposure")]
        public double scanExposure = 0;

        /// <summary>
        /// Span added on top of scanExposure. It sets the last HDR step and the exposure shown in
        /// high-exposure mode.
        /// </summary>
        [InfoField("HDRExposureSize")]
        public double hdrExposureSize = 100.0;

        [InfoField("MarkerExposure")]
        public double markerExposure = 0.0;
        /// <summary>
        /// When true, the sensor shows scanExposure + hdrExposureSize, and DoSetExposure stops
        /// overwriting scanExposure so the base value survives.
        /// </summary>
        private bool showHighExposure = false;

        /// <summary>
        /// Initialized from settings. In OnConnect it is overwritten with the result of
        /// AttachAccelerator when it was true.
        /// </summary>
        public bool acceleratorEnabled = Properties.Settings.Default.Scanning_UseAccelerator;
        public bool isDiscoverable = false;

        [InfoField("Model")]
        public string Model = "";
        public string Serial { get; private set; }
        public string FirmwareVersion { get; private set; }

        /// <summary>
        /// Numeric sensor ID parsed from scannerLocalID. A value that does not parse gives 0, which
        /// is then passed to Engine.GetSensor.
        /// </summary>
        internal UInt32 Id
        {
            get
            {
                if (UInt32.TryParse(this.scannerLocalID, out UInt32 id))
                {
                    return id;
                }
                return 0;
            }
        }

        /// <summary>
        /// Only creates the per-camera buffers and events. Nothing here touches the sensor.
        /// </summary>
        public G3Scanner(string _scannerID, string _scannerDir)
            : base(_scannerID, _scannerDir)
        {
            // Important: call the constructor of our base class!
            // Make sure to not initialize anything in the constructor that requires the scanner to be connected!

            for (int i = 0; i < this.CameraBuffers.Length; ++i)
            {
                CameraBuffers[i] = new CameraBuffer();
                VideoReceivedEvent[i] = new ManualResetEvent(false);
            }
            return;
        }

        /// <summary>
        /// Puts the sensor into surface mode for one scan. It chooses the trigger, turns uniform
        /// spacing and intensity on or off, sets fixed or multi-step exposure, chooses the Ethernet
        /// output sources, and sets the spacing from the mesh density setting. It returns false
        /// without changes when not connected. The caller must still call Sensor.Start.
        /// </summary>
        private bool InitializeScanSetup(bool hdr, bool externalTrigger = false)
        {
            if (!IsConnected())
                return false;

            GoSetup setup = Sensor.Setup;
            setup.ScanMode = GoMode.GoModeSurface3d;

            // An external trigger waits for the sensor's trigger input, which ExternalTriggerScan
            // polls for. Otherwise _Scan fires the software trigger itself.
            if (externalTrigger)
            {
                setup.TriggerSource = GoTrigger.GoTriggerInput;
            }
            else
            {
                setup.TriggerSource = GoTrigger.GoTriggerSoftware;
            }

            // The raw point cloud setting turns off both uniform spacing and intensity.
            // ScanDataHandler handles both the point cloud and the uniform surface message kinds,
            // writing each through OutputRawIFS.
            if (Properties.Settings.Default._Scanning_G3_RawPointCloud)
            {
                setup.UniformSpacingEnabled = false;
                setup.IntensityEnabled = false;
            }
            else
            {
                setup.UniformSpacingEnabled = true;
                setup.IntensityEnabled = true;
            }

            if (!hdr)
            {
                setup.SetExposureMode(GoRole.GoRoleMain, GoExposureMode.GoExposureModeFixed);
            }
            else
            {
                setup.SetExposureMode(GoRole.GoRoleMain, GoExposureMode.GoExposureModeMultiStep);
                setup.ClearExposureSteps(GoRole.GoRoleMain);
                // The same setting is also passed as the step value in IncrementExposure. Here it
                // is used as the number of exposure steps.
                int stepCount = Properties.Settings.Default.Scanning_HDR_ExposureStepSize_G3;
                // The step spreads hdrExposureSize evenly from scanExposure upward, so the last
                // step lands on scanExposure + hdrExposureSize. For example, with a step count of
                // 5, a base of 20 ms and a size of 100 ms, the step size is 25 ms and the steps
                // are 20, 45, 70, 95 and 120 ms. A step count of 1 gives a step size of 0, so the
                // single step is scanExposure.
                double scanStepSize = stepCount > 1 ? hdrExposureSize / (stepCount - 1) : 0.0;
                for (int i = 0; i < stepCount; ++i)
                {
                    // Converts from this class's exposure units to the sensor's by multiplying by
                    // 1000. For example, 45 becomes 45000.
                    double exp = (scanExposure + (scanStepSize * i)) * 1000.0;
                    setup.AddExposureStep(GoRole.GoRoleMain, exp);
                }
                long count = setup.GetExposureStepCount(GoRole.GoRoleMain);

                // Start capturing at the maximum intensity setting
                setup.SetIntensityStepIndex(GoRole.GoRoleMain, 0);
            }

            // Only the listed sources are streamed. Surface is always added, and SurfaceIntensity
            // is added only when intensity is enabled, because that intensity message is what
            // becomes the scan texture.
            GoEthernet ethernet = Sensor.Output.GetEthernetAt(0);
            ethernet.ClearAllSources();
            ethernet.AddSource(GoOutputSource.Surface, 0);

            if (!Properties.Settings.Default._Scanning_G3_RawPointCloud)
            {
                ethernet.AddSource(GoOutputSource.SurfaceIntensity, 0);
            }

            // 'Fine' spacing interval + scale by 1.5/2/4 times, based on what is selected in G3ScanSettingsControl.

            double minSpacing = 0.0, maxSpacing = 0.0, currentSpacing = 0.0;
            // Works from the finest allowed spacing. With a minimum of 0.1, density settings 0, 1
            // and 2 give 0.15, 0.2 and 0.4, and any other setting gives 0.2. If reading the limits
            // fails, the minimum is 0, the product is 0, and SetSpacingInterval raises that to the
            // sensor's minimum.
            GetSpacingInterval(out minSpacing, out maxSpacing, out currentSpacing);

            double meshSpacing = minSpacing;
            switch (Properties.Settings.Default.Scanning_G3_MeshDensity)
            {
                case 0:
                    meshSpacing *= 1.5; break;
                case 1:
                    meshSpacing *= 2.0; break;
                case 2:
                    meshSpacing *= 4.0; break;
                default:
                    meshSpacing *= 2.0; break;
            }

            SetSpacingInterval(meshSpacing);

            return true;
        }

        /// <summary>
        /// Returns the sensor to its finest spacing and largest active area in every dimension.
        /// PostScan calls this to undo the coarser spacing set by InitializeScanSetup. No
        /// connection check is done here.
        /// </summary>
        private void ResetActiveAreaAndSpacing()
        {
            GoSetup setup = Sensor.Setup;

            double spacing = setup.GetSpacingIntervalLimitMin(Sensor.Role);
            SetSpacingInterval(spacing);

            double height = setup.GetActiveAreaHeightLimitMax(Sensor.Role);
            setup.SetActiveAreaHeight(Sensor.Role, height);

            double length = setup.GetActiveAreaLengthLimitMax(Sensor.Role);
            setup.SetActiveAreaLength(Sensor.Role, length);

            double width = setup.GetActiveAreaWidthLimitMax(Sensor.Role);
            setup.SetActiveAreaWidth(Sensor.Role, width);
        }

        // Highly recommended to use this with GetSpacingInterval() 

        public bool SetSpacingInterval(double spacing)
        {
            // Clamps the requested spacing into the sensor's limits before applying it. It returns
            // false when there is no sensor or setup, or when the SDK throws; the exception's
            // stack trace is logged.
            if (Sensor == null || Sensor.Setup == null)
            {
                return false;
            }

            GoSetup setup = Sensor.Setup;

            double min = setup.GetSpacingIntervalLimitMin(Sensor.Role);
            double max = setup.GetSpacingIntervalLimitMax(Sensor.Role);

            // For example, with limits 0.05 to 1.0, a request of 2.0 becomes 1.0 and a request of
            // 0.01 becomes 0.05. The upper bound is applied first, so the lower bound wins if the
            // limits are inverted.
            if (max < spacing)
            {
                spacing = max;
            }

            if (min > spacing)
            {
                spacing = min;
            }

            try
            {
                setup.SetSpacingInterval(Sensor.Role, spacing);
            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports the limits and current spacing. Every output is 0 whenever it returns false,
        /// including when an SDK call throws partway through.
        /// </summary>
        public bool GetSpacingInterval(out double min, out double max, out double current)
        {
            min = max = current = 0.0;
            if (Sensor == null || Sensor.Setup == null)
            {
                return false;
            }

            GoSetup setup = Sensor.Setup;
            try
            {
                min = setup.GetSpacingIntervalLimitMin(Sensor.Role);
                max = setup.GetSpacingIntervalLimitMax(Sensor.Role);
                current = setup.GetSpacingInterval(Sensor.Role);
            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.Message);
                Common.ApplicationTracker.Log(e.StackTrace);
                min = max = current = 0;
                return false;
            }

            return true;
        }

        private void InitializeScanSetupPostStart()
        {
            if (!IsConnected())
                return;

            GoSetup setup = Sensor.Setup;
        }

        /// <summary>
        /// Streams only video messages, so the data handler fills the camera buffers and no surface
        /// is produced. Flicker reduction is switched on only when the sensor reports it available.
        /// </summary>
        private void InitializeImageSettings()
        {
            GoSetup setup = Sensor.Setup;

            GoEthernet ethernet = Sensor.Output.GetEthernetAt(0);
            ethernet.ClearAllSources();
            ethernet.AddSource(GoOutputSource.Video, 0);
            if (setup.FlickerReductionModeAvailable)
            {
                setup.FlickerReductionModeEnabled = true;
            }
        }

        /// <summary>
        /// Free-running preview at fixed exposure with the auto trigger, used for live video.
        /// Exceptions from the setup are swallowed, so DoStartVideo still goes on to call Start.
        /// </summary>
        private void InitializeVideoSetup()
        {
            if (!IsConnected())
                return;

            GoSetup setup = Sensor.Setup;

            try
            {
                setup.ScanMode = GoMode.GoModePreview;
                setup.SetExposureMode(GoRole.GoRoleMain, GoExposureMode.GoExposureModeFixed);
                setup.TriggerSource = GoTrigger.GoTriggerAuto;

                InitializeImageSettings();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Preview mode with a software trigger, so LensCapture gets one frame per camera for each
        /// Trigger call instead of a continuous stream.
        /// </summary>
        private void InitializeLensCaptureSetup()
        {
            if (!IsConnected())
                return;

            GoSetup setup = Sensor.Setup;

            setup.ScanMode = GoMode.GoModePreview;
            setup.TriggerSource = GoTrigger.GoTriggerSoftware;

            InitializeImageSettings();
        }

        /// <summary>
        /// Starts the accelerator and attaches the sensor. It returns false when there is no
        /// sensor, when a TCP listener already holds port 8080, or when an SDK call throws.
        /// </summary>
        public bool AttachAccelerator()
        {
            if (Sensor == null)
            {
                return false;
            }

            try
            {
                if (PortInUse(8080))
                {
                    Common.Report.Error("Could not start the accelerator: Port 8080 is already in use");
                    return false;
                }

                // The accelerator object is fetched once and reused by later attach and detach
                // calls.
                if (Accelerator == null)
                {
                    Accelerator = Engine.GetAccelerator();
                }

                Accelerator.Start();
                Accelerator.Attach(Sensor);
            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.StackTrace);
                Common.Report.Warning("Could not start the accelerator");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Undoes AttachAccelerator in reverse order: the sensor is detached first and the
        /// accelerator is stopped after. Failures are logged, reported as a warning, and give
        /// false.
        /// </summary>
        public bool DetachAccelerator()
        {
            if (Sensor == null)
            {
                return false;
            }

            try
            {
                if (Accelerator == null)
                {
                    Accelerator = Engine.GetAccelerator();
                }

                Accelerator.Detach(Sensor);
                Accelerator.Stop();
            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.StackTrace);
                Common.Report.Warning("Could not stop the accelerator");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies stored settings after connecting. It brings scanExposure into range, cycles
        /// video once, sets the highest allowed frame rate, and applies the occlusion reduction
        /// settings.
        /// </summary>
        private void RestoreDefaultSettings()
        {
            double min;
            double max;
            double current;

            GetExposureInfo(out min, out current, out max);

            // Any stored exposure below the sensor minimum, such as the initial 0, is replaced by
            // 30 before it is applied.
            if (scanExposure < min)
            {
                scanExposure = 30;
            }

            SetExposure(scanExposure);

            StartVideo();
            StopVideo();

            // GetFrameRateInfo bounds max with the frame-rate limit setting, so this applies that
            // bounded maximum.
            if (GetFrameRateInfo(out min, out current, out max))
            {
                SetFrameRate(max);
            }

            bool enabled = Properties.Settings.Default.Scanning_ReduceOcclusionEnabled;
            ReduceOcclusionMode mode;
            // The parse ignores case, so "highquality" matches HighQuality. Text that does not
            // match any name falls back to Standard.
            if (!Enum.TryParse<ReduceOcclusionMode>(Properties.Settings.Default.Scanning_ReduceOcclusionMode, true, out mode))
            {
                mode = ReduceOcclusionMode.Standard;
            }

            SetReduceOcclusion(enabled, (Int32)mode);
        }

        // This method is called immediately after the scanner is added. You may enable and attach your data handler here.
        public override bool OnConnect()
        {
            // Looks up the sensor by Id, attaches the accelerator if enabled, connects, and checks
            // compatibility. It then reads model and firmware, installs ScanDataHandler, stops any
            // running acquisition, restores settings and area, and raises the connection-changed
            // event. Exceptions from the lookup are swallowed, so a missing sensor shows up only
            // as null.
            try
            {
                if (Sensor == null)
                {
                    Sensor = Engine.GetSensor(Id);
                }
            }
            catch
            {

            }

            if (Sensor == null)
            {
                Common.Report.Warning("Could not find sensor, ID = ", Id);
                return false;
            }
            isDiscoverable = true;

            try
            {
                // The accelerator is attached before Sensor.Connect. acceleratorEnabled is then
                // set to false if attaching fails, so later code sees the real state.
                if (acceleratorEnabled)
                {
                    if (AttachAccelerator())
                    {
                        SetAcceleratorEnabled(true);
                    }
                    else
                    {
                        SetAcceleratorEnabled(false);
                    }
                }

                Sensor.Connect();
            }
            catch (Exception)
            {
                Common.Report.Warning("Could not connect to sensor, ID = ", Id);
                return false;
            }
            finally
            {
                // Runs whether or not the connection succeeded, so Serial always holds the parsed
                // Id after an attempt.
                Serial = Id.ToString();
            }

            if (!IsConnected())
            {
                return false;
            }

            // An incompatible sensor is disconnected again before returning false, so IsConnected
            // then reports false.
            if (!Sensor.IsCompatible())
            {
                Sensor.Disconnect();
                Common.Report.Warning("Sensor is not compatible with this software.");
                return false;
            }

            PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan = false;

            Model = Sensor.Model;
            FirmwareVersion = String.Format("{0}.{1}.{2}.{3}", Sensor.FirmwareVersion.Major, Sensor.FirmwareVersion.Minor, Sensor.FirmwareVersion.Release, Sensor.FirmwareVersion.Build);

            // Data is enabled and the handler is installed before RestoreDefaultSettings, because
            // that method starts video, and the handler must already be in place for any data that
            // arrives.
            Sensor.EnableData(true);
            Sensor.SetDataHandler(ScanDataHandler);
            Sensor.Stop();
            RestoreDefaultSettings();
            ResetActiveAreaAndSpacing();
            EngineHandler.CallScannerConnectionChanged(this.scannerID);
            return true;
        }

        /// <summary>
        /// Saves settings while still connected, then stops acquisition, removes the data handler,
        /// disconnects, and detaches the accelerator. SDK exceptions are logged, and the
        /// connection-changed event is still raised. The result is whether the sensor is now
        /// disconnected.
        /// </summary>
        public override bool Disconnect()
        {
            if (!IsConnected())
                return false;

            Save();

            try
            {
                Sensor.Stop();
                Sensor.EnableData(false);
                Sensor.SetDataHandler(null);
                Sensor.Disconnect();
                if (Accelerator != null && Accelerator.IsAttached(Sensor))
                {
                    DetachAccelerator();
                }

            }
            catch (Lmi3d.Zen.KException e)
            {
                ApplicationTracker.Log(e.Message);
                ApplicationTracker.Log(e.StackTrace);
                e.GetType();
            }

            EngineHandler.CallScannerConnectionChanged(this.scannerID);
            return !IsConnected();
        }

        public override bool IsConnected()
        {
            return (Sensor != null) && Sensor.IsConnected();
        }

        public bool IsMaintainable()
        {
            return false;
        }

        public bool IsFirmwareCurrent()
        {
            return true;
        }

        /*
         * This is the main routine to capture data from the sensor. Before you call this, you must call scan.init()
         * This method is expected to block until all data are received from the scanner.
         * If you must unsubscribe to and re-subscribe to the data, please make sure to save the contexts you subscribe with so only the data you subscribed for is unsubscribed.
         * The data received callback(s) should stop being called as soon as this method returns. You may not store any data sent during the Scan() callback beyond that time.
         * This method must populate scan.rotaryAngles, scan.scanTexture and/or scan.scanData.
         */
        public override bool Scan(Scan scan)
        {
            return _Scan(scan, false);
        }

        public override bool ScanHDR(Scan scan)
        {
            return _Scan(scan, true);
        }

        /// <summary>
        /// Shared body of Scan and ScanHDR for software-triggered scans. It blocks until
        /// ScanDataHandler signals that a mesh was written, or until the wait runs out. The sensor
        /// is stopped on both paths. Success means data arrived and the raw mesh file exists.
        /// </summary>
        public bool _Scan(Scan scan, bool hdr)
        {
            if (!IsConnected())
            {
                return false;
            }

            // The check uses exact type equality, so subclasses of G3Scan are rejected as well.
            if (scan.GetType() != typeof(G3Scan))
            {
                return false;
            }

            var g3Scan = scan as G3Scan;

            var save = PluggableScannerBase.Properties.Settings.Default.Scanning_WriteToDisk;
            scan.Init(this, this.rotaryAngles);
            g3Scan.InitProperties(this.Id);
            if (save)
            {
                g3Scan.Save();
            }

            // ScanDataHandler reads these paths on its own thread, so they must be set before the
            // sensor starts.
            CurrentRawMesh = g3Scan.RawMeshFileFullName;
            CurrentTexturePath = g3Scan.textureImageFullName;

            // The scan callback is the last thing done before scanning stop,
            // so wait for all state-related tasks to complee
            FlushStateTasks();

            ApplicationTracker.Log("Starting scan...");
            try
            {
                InitializeScanSetup(hdr);
                // Clearing the event before Start keeps a signal from an earlier scan from
                // counting as this scan's data.
                ScanReceivedEvent.Reset();
                Sensor.Start();
            }
            catch (Lmi3d.Zen.KException e)
            {
                ApplicationTracker.Log("ERROR: Could not start scanner.");
                ApplicationTracker.Log(e.ToString());
                return Common.Report.Error();
            }

            captureTimer.Restart();

            Sensor.Trigger();

            bool scanReceived = false;
            // A negative wait setting uses the 10 s capture timeout. Any other value is used as
            // milliseconds, so a setting of 0 checks once and does not wait.
            if (Properties.Settings.Default.Scanning_G3_ScanWaitTime < 0)
            {
                scanReceived = ScanReceivedEvent.WaitOne(captureTimeout);
            }
            else
            {
                scanReceived = ScanReceivedEvent.WaitOne(Properties.Settings.Default.Scanning_G3_ScanWaitTime);
            }

            // Stop scanning
            ApplicationTracker.Log("Stopping scan...");
            try
            {
                // The sensor is stopped before the received flag is checked, so no further scan
                // data is delivered after this method returns.
                Sensor.Stop();
            }
            catch (Lmi3d.Zen.KException e)
            {
                ApplicationTracker.Log("ERROR: Could not stop scanner.");
                ApplicationTracker.Log(e.ToString());
                return Common.Report.Error();
            }

            if (!scanReceived)
            {
                Common.Report.Warning("Failed to receive data.");
                return false;
            }

            // Data can be signalled and the file still be missing if the mesh writer failed, so
            // file existence decides the result.
            bool success = File.Exists(CurrentRawMesh);
            return success;
        }

        /// <summary>
        /// Only sets a flag. ExternalTriggerScan notices it on its next poll and stops waiting.
        /// </summary>
        public override bool AbortScanExternal()
        {
            ScanAborted = true;
            return true;
        }

        /// <summary>
        /// Same flow as _Scan, but the sensor waits for its trigger input and this method has no
        /// timeout. It polls ScanReceivedEvent in a tight loop until data arrives or
        /// AbortScanExternal is called.
        /// </summary>
        public override bool ExternalTriggerScan(Scan scan, bool hdr)
        {
            if (!IsConnected())
            {
                return false;
            }

            if (scan.GetType() != typeof(G3Scan))
            {
                return false;
            }

            var progressHandler = new EmptyProcessingProgress();
            ScanAborted = false;

            var g3Scan = scan as G3Scan;

            var save = PluggableScannerBase.Properties.Settings.Default.Scanning_WriteToDisk;
            scan.Init(this, this.rotaryAngles);
            g3Scan.InitProperties(this.Id);
            if (save)
            {
                g3Scan.Save();
            }

            CurrentRawMesh = g3Scan.RawMeshFileFullName;
            CurrentTexturePath = g3Scan.textureImageFullName;

            // The scan callback is the last thing done before scanning stop,
            // so wait for all state-related tasks to complee
            FlushStateTasks();

            ApplicationTracker.Log("Starting scan...");
            try
            {
                InitializeScanSetup(hdr, true);
                ScanReceivedEvent.Reset();
                Sensor.Start();
            }
            catch (Lmi3d.Zen.KException e)
            {
                ApplicationTracker.Log("ERROR: Could not start scanner.");
                ApplicationTracker.Log(e.ToString());
                return Common.Report.Error();
            }

            bool scanReceived = true;
            // WaitOne(0) returns at once, so this loop checks the event and the abort flag
            // continuously until one of them is set.
            while (!ScanReceivedEvent.WaitOne(0))
            {
                if (ScanAborted)
                {
                    scanReceived = false;
                    break;
                }
            }

            // Stop scanning
            ApplicationTracker.Log("Stopping scan...");
            try
            {
                Sensor.Stop();
            }
            catch (Lmi3d.Zen.KException e)
            {
                ApplicationTracker.Log("ERROR: Could not stop scanner.");
                ApplicationTracker.Log(e.ToString());
                return Common.Report.Error();
            }

            // An abort sets scanReceived to false and ScanAborted to true. That skips this warning
            // and, with no mesh file present, returns true from the final check. An abort is
            // therefore not reported as a failure.
            if (!scanReceived && !ScanAborted)
            {
                Common.Report.Warning("Failed to receive data.");
                return false;
            }

            bool success = File.Exists(CurrentRawMesh);
            if (!success)
            {
                return ScanAborted;
            }

            return true;
        }

        /// <summary>
        /// Tries to connect when not connected, and returns early when video is already running. If
        /// setup or Start throws, the exception is swallowed and true is still returned, with
        /// VideoRunning left false so the next call tries again.
        /// </summary>
        protected override bool DoStartVideo()
        {
            if (!IsConnected() && !OnConnect())
                return false;
            if (VideoRunning)
                return true;
            try
            {
                if (!VideoRunning)
                {
                    InitializeVideoSetup();
                    Sensor.Start();
                    VideoRunning = true;
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Flushing after Stop discards queued video data before the sensor is reconfigured.
        /// </summary>
        protected override bool DoStopVideo()
        {
            if (!IsConnected())
                return false;
            if (!VideoRunning)
                return true;

            Sensor.Stop();
            Sensor.Flush();

            VideoRunning = false;

            return true;
        }

        /// <summary>
        /// Pauses live video before a scan and remembers whether it had been running. It returns
        /// true without doing anything when video was off.
        /// </summary>
        public override bool PreScan()
        {
            WasVideoRunning = IsVideoRunning();
            if (!WasVideoRunning)
            {
                return true;
            }

            bool pauseSucceeded = PauseLiveVideo();
            if (!pauseSucceeded)
            {
                ApplicationTracker.Log("ERROR: Could not pause live video.");
            }
            return pauseSucceeded;
        }

        /// <summary>
        /// The active area and spacing are reset on every call, because the scan changed the
        /// spacing. Video is resumed only if PreScan paused it.
        /// </summary>
        public override bool PostScan()
        {
            ResetActiveAreaAndSpacing();

            // Resume video (Optimization to avoid excess starts/stops)
            if (!WasVideoRunning)
            {
                return true;
            }

            return ResumeLiveVideo();
        }

        /// <summary>
        /// Waits for pending state tasks, connects if needed, and stops video. It returns false if
        /// connecting fails or stopping throws.
        /// </summary>
        public bool PauseLiveVideo()
        {
            FlushStateTasks();

            if (!IsConnected() && !OnConnect())
            {
                return false;
            }

            try
            {
                bool result = DoStopVideo();
                return result;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Restarts video through StartStateTask, so the restart waits for and blocks other state
        /// tasks. It returns true once the task has run, whatever DoStartVideo returned.
        /// </summary>
        public bool ResumeLiveVideo()
        {
            Action action = null;
            FlushStateTasks();

            if (!IsConnected() && !OnConnect())
            {
                return false;
            }

            try
            {
                if (action == null)
                {
                    action = new Action(() =>
                    {
                        DoStartVideo();
                    });
                }

                StartStateTask(action);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits for any running state task. After 120 s it only logs the timeout and lets the
        /// caller go on.
        /// </summary>
        private void FlushStateTasks()
        {
            if (!stateSignaler.WaitOne(stateSignalTimeout))
            {
                Common.ApplicationTracker.Log("Flush timed out after " + stateSignalTimeout + " ms");
            }
        }

        /// <summary>
        /// Serializes state changes. It waits for the previous task, clears the signal, runs the
        /// action on the calling thread, and sets the signal again in the finally block, so an
        /// exception cannot leave other callers waiting.
        /// </summary>
        private void StartStateTask(Action a)
        {
            FlushStateTasks();

            stateSignaler.Reset();
            try
            {
                a.Invoke();
            }
            finally
            {
                stateSignaler.Set();
            }
        }

        /// <summary>
        /// Copies one camera frame into that camera's write buffer and swaps it into the read
        /// position. The clone passed in is disposed and VideoReceivedEvent is set on every path
        /// past the pixel-type check.
        /// </summary>
        private void ProcessVideoImage(GoVideoMsg videoMsg, Int32 camIdx)
        {
            // Frames that are not 8-bit mono return here without setting VideoReceivedEvent, so
            // LensCapture keeps waiting for that camera.
            if (videoMsg.PixelType != GoPixelType.GoPixelTypeMono8)
            {
                return;
            }

            Int32 width = videoMsg.Width;
            Int32 height = videoMsg.Height;

            CameraBuffer cam = CameraBuffers[camIdx];
            // When another thread is writing this camera's buffer, the frame is dropped and the
            // event is still set, so waiters are released even though the read buffer has not
            // changed.
            if (!Monitor.TryEnter(cam.WriteLock))
            {
                // Can't update our video buffer at the moment. Discard
                // our video message.
                VideoReceivedEvent[camIdx].Set();
                return;
            }

            try
            {
                // The buffer is reused while the frame keeps the same size and format. It is
                // recreated only when either changes.
                if (cam.WriteBuffer != null)
                {
                    // If the size has changed, then invalidate the buffer
                    if (cam.WriteBuffer.Width != width ||
                        cam.WriteBuffer.Height != height ||
                        cam.WriteBuffer.PixelFormat != PixelFormat.Format8bppIndexed)
                    {
                        cam.WriteBuffer.Dispose();
                        cam.WriteBuffer = null;
                    }
                }

                if (cam.WriteBuffer == null)
                {
                    cam.WriteBuffer = ImageProcessing.InitGreyscaleImage(width, height, PixelFormat.Format8bppIndexed);
                }

                using (Common.BitmapAccessor8bpp bmpAccessor = new Common.BitmapAccessor8bpp(cam.WriteBuffer, ImageLockMode.WriteOnly))
                {
                    FillBitmap(bmpAccessor, videoMsg);
                }

                // SwapBuffers takes WriteLock again on this same thread, which Monitor allows, and
                // then briefly takes ReadLock.
                cam.SwapBuffers();
            }
            finally
            {
                videoMsg.Dispose();
                VideoReceivedEvent[camIdx].Set();
                Monitor.Exit(cam.WriteLock);
            }
        }

        /// <summary>
        /// Copies the intensity message into a new 8-bit greyscale bitmap turned a quarter turn.
        /// The bitmap's width is the message's length and its height is the message's width. The
        /// caller owns the returned bitmap.
        /// </summary>
        private Bitmap ProcessSurfaceIntensityImage(GoSurfaceIntensityMsg surfaceIntensityMsg)
        {
            Int32 imageWidth = (Int32)surfaceIntensityMsg.Width;
            Int32 imageHeight = (Int32)surfaceIntensityMsg.Length;
            Byte[] imageData = new Byte[imageWidth * imageHeight];

            System.Runtime.InteropServices.Marshal.Copy(surfaceIntensityMsg.Data, imageData, 0, imageWidth * imageHeight);

            // The dimensions are swapped on purpose: each source column becomes a destination row.
            var destBitmap = ImageProcessing.InitGreyscaleImage(imageHeight, imageWidth, PixelFormat.Format8bppIndexed);
            using (Common.BitmapAccessor8bpp destAccessor = new Common.BitmapAccessor8bpp(destBitmap, ImageLockMode.WriteOnly))
            {
                for (int v = 0; v < imageHeight; ++v)
                {
                    // Flip vertically
                    int sv = imageHeight - v - 1;
                    for (int u = 0; u < imageWidth; ++u)
                    {
                        int i = (v * imageWidth) + u;
                        byte val = imageData[i];
                        int su = u;
                        // Source pixel (u, v) goes to destination row u and column
                        // imageHeight-1-v. For example, with imageWidth 3 and imageHeight 2,
                        // source (0, 0) lands at row 0, column 1, and source (2, 1) lands at row
                        // 2, column 0.
                        int j = (su * destAccessor.Stride) + sv;
                        destAccessor.Values[j] = val;
                    }
                }

            }
            return destBitmap;
        }

        /// <summary>
        /// Called by the SDK for each message set. It first records the index of each message kind,
        /// then writes any surface data to CurrentRawMesh along with an optional texture, then
        /// fills the camera buffers from video frames, and finally applies a finished exposure
        /// calibration.
        /// </summary>
        public void ScanDataHandler(GoDataSet dataSet)
        {
            Int64 uniformSurfaceMessageIdx = -1;
            Int64 pointCloudMessageIdx = -1;
            Int64 surfaceIntensityMessageIdx = -1;
            Int64 exposureCalMessageIdx = -1;

            List<Int64> videoMessagesIdx = new List<Int64>();

            // Only the last message of each surface, intensity or calibration kind in a set is
            // kept, while every video message is kept.
            for (Int64 i = 0; i < dataSet.Count; i++)
            {
                GoDataMsg msg = dataSet.Get(i) as GoDataMsg;
                msg.GetKType();
                switch (msg.MessageType)
                {
                    case GoDataMessageType.Video:
                        videoMessagesIdx.Add(i);
                        break;
                    case GoDataMessageType.UniformSurface:
                        uniformSurfaceMessageIdx = i;
                        break;
                    case GoDataMessageType.PointCloud:
                        pointCloudMessageIdx = i;
                        break;
                    case GoDataMessageType.SurfaceIntensity:
                        surfaceIntensityMessageIdx = i;
                        break;
                    case GoDataMessageType.ExposureCal:
                        exposureCalMessageIdx = i;
                        break;
                    default:
                        break;

                }
            }

            // Non-uniform point cloud
            if ((pointCloudMessageIdx != -1) && !string.IsNullOrWhiteSpace(CurrentRawMesh))
            {
                // Non-uniform point cloud path, used when uniform spacing is off. The messages are
                // cloned before use so they can be disposed here on their own.
                captureTimer.Stop();
                EngineHandler.CallCaptureCompleted(scannerID);
                Report.Info(String.Format(Common.Resources.Messages.CaptureTiming, captureTimer.Elapsed.TotalSeconds.ToString("0.##")));

                Bitmap imageBmp = null;
                // A texture is made only when the set contains intensity and a texture path is
                // set. Otherwise imageBmp stays null and the mesh is written without texture
                // coordinates.
                if ((surfaceIntensityMessageIdx != -1) && !string.IsNullOrWhiteSpace(CurrentTexturePath))
                {
                    GoSurfaceIntensityMsg surfaceIntensityMessage = dataSet.Get(surfaceIntensityMessageIdx).Clone<GoSurfaceIntensityMsg>();
                    imageBmp = ProcessSurfaceIntensityImage(surfaceIntensityMessage);
                    surfaceIntensityMessage.Dispose();
                }

                GoSurfacePointCloudMsg pointCloudMessage = dataSet.Get(pointCloudMessageIdx).Clone<GoSurfacePointCloudMsg>();

                if (imageBmp != null)
                {
                    imageBmp.Save(CurrentTexturePath, Utility.GetImageFormat(CurrentTexturePath));
                }


                using (new Common.CodeTimer("G3 _ OutputRawIFS"))
                {
                    // generateUvs is true only when a texture image was produced and saved above,
                    // so texture coordinates are written only when a matching image exists.
                    OutputRawIFS(CurrentRawMesh, pointCloudMessage.Width, pointCloudMessage.Length,
                                    pointCloudMessage.XOffset, pointCloudMessage.XResolution,
                                    pointCloudMessage.YOffset, pointCloudMessage.YResolution,
                                    pointCloudMessage.ZOffset, pointCloudMessage.ZResolution,
                                    pointCloudMessage.Data, imageBmp != null, false);
                }
                imageBmp?.Dispose();
                pointCloudMessage.Dispose();

                // Releases the waiting scan method only after the mesh and texture have been
                // written.
                ScanReceivedEvent.Set();
            }

            // Uniform point cloud
            if ((uniformSurfaceMessageIdx != -1) && !string.IsNullOrWhiteSpace(CurrentRawMesh))
            {
                // Uniform surface path, with the same steps as the point cloud path. If a set
                // carries both kinds, both paths write to the same mesh path and the event is set
                // twice.
                captureTimer.Stop();
                EngineHandler.CallCaptureCompleted(scannerID);
                Report.Info(String.Format(Common.Resources.Messages.CaptureTiming, captureTimer.Elapsed.TotalSeconds.ToString("0.##")));

                Bitmap imageBmp = null;
                if ((surfaceIntensityMessageIdx != -1) && !string.IsNullOrWhiteSpace(CurrentTexturePath))
                {
                    GoSurfaceIntensityMsg surfaceIntensityMessage = dataSet.Get(surfaceIntensityMessageIdx).Clone<GoSurfaceIntensityMsg>();
                    imageBmp = ProcessSurfaceIntensityImage(surfaceIntensityMessage);
                    surfaceIntensityMessage.Dispose();
                }

                GoUniformSurfaceMsg uniformSurfaceMessage = dataSet.Get(uniformSurfaceMessageIdx).Clone<GoUniformSurfaceMsg>();

                if (imageBmp != null)
                {
                    imageBmp.Save(CurrentTexturePath, Utility.GetImageFormat(CurrentTexturePath));
                }


                using (new Common.CodeTimer("G3 _ OutputRawIFS"))
                {
                    OutputRawIFS(CurrentRawMesh, uniformSurfaceMessage.Width, uniformSurfaceMessage.Length,
                                    uniformSurfaceMessage.XOffset, uniformSurfaceMessage.XResolution,
                                    uniformSurfaceMessage.YOffset, uniformSurfaceMessage.YResolution,
                                    uniformSurfaceMessage.ZOffset, uniformSurfaceMessage.ZResolution,
                                    uniformSurfaceMessage.Data, imageBmp != null, false);
                }
                imageBmp?.Dispose();
                uniformSurfaceMessage.Dispose();

                ScanReceivedEvent.Set();
            }

            // Each video message is cloned for ProcessVideoImage, which disposes the clone.
            foreach (Int64 idx in videoMessagesIdx)
            {
                GoVideoMsg videoMsg = (GoVideoMsg)dataSet.Get(idx);
                int camIdx = videoMsg.CameraIndex;
                // A camera index outside the two buffers ends the loop, so any remaining video
                // messages in this set are not processed.
                if (camIdx < 0 || camIdx >= CameraBuffers.Length)
                {
                    Report.Warning("Received data for unknown camera at index " + camIdx + ".");
                    break;
                }

                ProcessVideoImage(videoMsg.Clone<GoVideoMsg>(), camIdx);
            }

            // A finished calibration is converted back to this class's units, applied, and then
            // signalled to AutoSetExposure. Other statuses are ignored.
            if (exposureCalMessageIdx != -1)
            {
                GoExposureCalMsg exposureCalMsg = (GoExposureCalMsg)dataSet.Get(exposureCalMessageIdx);
                if (exposureCalMsg.Status == GoAlgorithmStatus.GoAlgorithmStatus_Finished)
                {
                    var exposure = exposureCalMsg.Exposure / 1000.0;
                    SetExposure(exposure);

                    AutoExpsoureEvent.Set();
                }
            }
        }

        /// <summary>
        /// Converts the message's integer geometry into doubles and writes the raw mesh through the
        /// native G3Core call. Offsets are divided by 1000 and resolutions by 1000000.
        /// </summary>
        private bool OutputRawIFS(string rawMeshPath, long width, long height,
                                  int xOffset, int xResolution,
                                  int yOffset, int yResolution,
                                  int zOffset, int zResolution,
                                  IntPtr zValues, bool generateUvs, bool rawPointCloud)
        {
            // For example, an xOffset of 2500 gives an xOrigin of 2.5, and an xResolution of 100
            // gives an xSpacing of 0.0001.
            double xOrigin = (double)xOffset / 1000.0;
            double xSpacing = (double)xResolution / 1000000.0;
            double yOrigin = (double)yOffset / 1000.0;
            double ySpacing = (double)yResolution / 1000000.0;
            double zOrigin = (double)zOffset / 1000.0;
            double zScale = (double)zResolution / 1000000.0;

            return G3Core.CC_CreateRawIFS(rawMeshPath, (Int32)width, (Int32)height,
                                          xOrigin, xSpacing,
                                          yOrigin, ySpacing,
                                          zOrigin, zScale,
                                          zValues, generateUvs, rawPointCloud);
        }

        /// <summary>
        /// Copies an 8-bit video frame into a locked bitmap row by row. It returns false for null
        /// inputs and does not check that the bitmap is at least as large as the frame.
        /// </summary>
        private unsafe bool FillBitmap(BitmapAccessor8bpp bmpAccessor, GoVideoMsg videoMsg)
        {
            if (bmpAccessor == null || videoMsg == null)
            {
                return false;
            }

            int width = videoMsg.Width;
            int height = videoMsg.Height;

            // Cached GoVideoMsg data
            for (int v = 0; v < height; ++v)
            {
                // The source is addressed through RowAt for each row, so any padding at the end of
                // the message's rows is skipped.
                System.IntPtr source = videoMsg.RowAt(v);

                // Create elements of each row
                for (int u = 0; u < width; ++u)
                {
                    byte* pbyte = (byte*)source.ToPointer() + u;
                    byte gray = *pbyte;

                    // Destination rows are Stride bytes apart, and GDI+ rounds this up to a
                    // multiple of 4. For example, a 642-pixel row has a stride of 644, so pixel
                    // (0, 1) lands at index 644.
                    int i = (v * bmpAccessor.Stride) + u;
                    bmpAccessor.Values[i] = gray;
                }
            }

            return true;
        }

        /// <summary>
        /// Lists three entries, the last of them null, while only indices 0 and 1 have buffers.
        /// CaptureVideoImage returns false for index 2.
        /// </summary>
        public override List<string> GetCameraNames()
        {
            var names = new List<string>();
            names.Add("Camera 1");
            names.Add("Camera 2");
            names.Add(null);

            return names;
        }

        public override List<string> GetCameraExtensions()
        {
            var extensions = new List<string>();
            extensions.Add(".bmp");
            extensions.Add(".bmp");
            extensions.Add(".bmp");

            return extensions;
        }

        public override bool IsCalibrated()
        {
            return true;
        }

        public override PixelFormat GetCameraPixelFormat()
        {
            return PixelFormat.Format24bppRgb;
        }

        /// <summary>
        /// Gives the caller its own clone of the latest frame for a camera, made while holding the
        /// read lock. Any bitmap already passed in is disposed first. It returns false, leaving bmp
        /// untouched, when the index is out of range or no frame has arrived yet.
        /// </summary>
        public override bool CaptureVideoImage(int camID, ref Bitmap bmp)
        {
            if (camID < 0 || camID >= CameraBuffers.Length)
            {
                return false;
            }

            CameraBuffer cam = CameraBuffers[camID];
            lock (cam.ReadLock)
            {
                Bitmap readBuffer = cam.ReadBuffer;
                if (readBuffer == null)
                {
                    return false;
                }

                if (bmp != null)
                {
                    bmp.Dispose();
                }
                bmp = ImageProcessing.CloneBitmap(readBuffer);
                return true;
            }
        }

        /// <summary>
        /// Takes one frame from each camera with a single software trigger and saves them to the
        /// first two names. Both events are reset before the sensor starts, so only frames from
        /// this capture count.
        /// </summary>
        public override bool LensCapture(List<string> imageNames)
        {
            if (imageNames.Count < CameraBuffers.Length)
            {
                return Common.Report.Error("Lens capture: not enough image names specified.");
            }

            VideoReceivedEvent[0].Reset();
            VideoReceivedEvent[1].Reset();
            InitializeLensCaptureSetup();
            Sensor.Start();

            Sensor.Trigger();
            // The waits run one after the other, so a capture with no data can block for up to
            // twice captureTimeout.
            bool cam0received = VideoReceivedEvent[0].WaitOne(captureTimeout);
            bool cam1received = VideoReceivedEvent[1].WaitOne(captureTimeout);
            bool videoMsgReceived = cam0received && cam1received;

            try
            {
                Sensor.Stop();
            }
            catch (Lmi3d.Zen.KException e)
            {
                ApplicationTracker.Log("ERROR: Could not stop scanner.");
                ApplicationTracker.Log(e.ToString());
                return Common.Report.Error();
            }

            if (!videoMsgReceived)
            {
                Common.Report.Warning("Failed to receive data.");
                return false;
            }

            Bitmap bmp0 = null;
            Bitmap bmp1 = null;
            // The frames are copied out after the sensor has stopped, so no newer frame can
            // replace them in between.
            CaptureVideoImage(0, ref bmp0);
            CaptureVideoImage(1, ref bmp1);
            bmp0.Save(imageNames[0], Utility.GetImageFormat(imageNames[0]));
            bmp1.Save(imageNames[1], Utility.GetImageFormat(imageNames[1]));

            return videoMsgReceived;
        }

        public override bool IsVideoRunning()
        {
            return VideoRunning;
        }

        /// <summary>
        /// Offers the focus pattern only when the sensor reports at least three pattern sequence
        /// type options. When not connected, only the white pattern is offered.
        /// </summary>
        public override string[] GetPatternNames()
        {
            if (!IsConnected())
                return NoPattern;

            GoSetup setup = Sensor.Setup;
            long patternCount = setup.GetPatternSequenceCount(GoRole.GoRoleMain);
            long typeCount = setup.GetPatternSequenceTypeOptionCount(GoRole.GoRoleMain);

            if (typeCount >= 3) // Needs to support GoPatternSequenceType.GoPatternSequenceTypeFocus
            {
                return FocusPattern;
            }
            return NoPattern;

        }

        /// <summary>
        /// The solid-red sequence type is shown as the white label, and any other type is shown as
        /// focus.
        /// </summary>
        public override string GetPattern()
        {
            if (!IsConnected() && !OnConnect())
                return Common.Resources.Messages.UI_None;

            GoSetup setup = Sensor.Setup;
            GoPatternSequenceType type = setup.GetPatternSequenceType(GoRole.GoRoleMain);

            if (type == GoPatternSequenceType.GoPatternSequenceTypeSolidRed)
            {
                return Common.Resources.Messages.UI_White;
            }

            return Common.Resources.Messages.UI_Focus;
        }

        /// <summary>
        /// Maps the white label to the solid-red sequence type and the focus label to the focus
        /// type. Any other name changes nothing but still returns true. The check for a null sensor
        /// comes first, so a sensor that was never found is not connected here.
        /// </summary>
        protected override bool OnSetPattern(string patternName)
        {
            if (Sensor == null || Sensor.Setup == null)
            {
                return false;
            }
            if (!IsConnected() && !OnConnect())
                return false;

            GoSetup setup = Sensor.Setup;

            if (patternName == Common.Resources.Messages.UI_White)
            {
                setup.SetPatternSequenceType(GoRole.GoRoleMain, GoPatternSequenceType.GoPatternSequenceTypeSolidRed);
            }
            else if (patternName == Common.Resources.Messages.UI_Focus)
            {
                setup.SetPatternSequenceType(GoRole.GoRoleMain, GoPatternSequenceType.GoPatternSequenceTypeFocus);
            }

            return true;
        }

        /// <summary>
        /// Applies an exposure given in this class's units by sending it to the sensor multiplied
        /// by 1000. scanExposure is updated only outside high-exposure mode. When video is running,
        /// it is paused, flushed and resumed so the new value takes effect.
        /// </summary>
        protected override bool DoSetExposure(double exp)
        {
            if (!IsConnected())
                return false;
            try
            {
                if (!showHighExposure)
                {
                    scanExposure = exp;
                }

                Sensor.Setup.SetExposure(GoRole.GoRoleMain, (exp * 1000.0));

                if (IsVideoRunning())
                {
                    PauseLiveVideo();
                    Sensor.Flush();
                    ResumeLiveVideo();
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list when the exposure limits cannot be read. Otherwise the steps come
        /// from the sensor's minimum and maximum.
        /// </summary>
        public List<double> GetScanExposures()
        {
            double min, current, max;
            if (!GetExposureInfo(out min, out current, out max))
            {
                return new List<double>();
            }

            return Utility.GetExposureSteps(min, max, 200.0);
        }

        /*
        * Called to perform additional calibration on the scanner rotary systems.
        * axis = -1 for all axis, otherwise the index of the axis to calibrate. 
        */
        public override bool RotaryAxisCalibrate(int axis)
        {
            // Needs at least two point-file lists. The first two are passed to the native
            // calibration, with the count taken from the first list.
            var pointsFiles = this.rotaryPointsNamesFullPath;
            if (pointsFiles == null || pointsFiles.Count < 2)
            {
                return false;
            }

            return G3Core.CC_RotaryAxisG3(this.Dir,
                                          rotaryCalibFullPath,
                                          axis,
                                          this.boardWidth,
                                          this.boardHeight,
                                          scaleFXYZ[0],
                                          scaleFXYZ[1],
                                          scaleFXYZ[2],
                                          pointsFiles[0].ToArray(),
                                          pointsFiles[1].ToArray(),
                                          pointsFiles[0].Count);
        }

        public override bool RotaryAxisCalibrate(int axis, List<string> transforms)
        {
            // Needs at least three transforms. All of them are passed to the native alignment
            // together with their count.
            if (transforms == null || transforms.Count < 3)
            {
                return false;
            }

            return G3Core.CC_RotaryAxisAlignTransformation(rotaryCalibFullPath,
                                                           axis,
                                                           scaleFXYZ[0],
                                                           scaleFXYZ[1],
                                                           scaleFXYZ[2],
                                                           transforms.ToArray(),
                                                           transforms.Count);
        }

        /// <summary>
        /// Stores the lower bound as the base and the difference as the span, then shows the bound
        /// that matches the current mode. For example, 20 and 120 give a base of 20 and a span of
        /// 100, and 120 is shown in high-exposure mode.
        /// </summary>
        public override bool SetExposureBounds(double lowerExposure, double upperExposure, bool triggerEvents)
        {
            scanExposure = lowerExposure;
            hdrExposureSize = (upperExposure - lowerExposure);
            return SetExposure((showHighExposure ? upperExposure : lowerExposure), triggerEvents);
        }

        public override double GetScanExposure()
        {
            return scanExposure;
        }

        /// <summary>
        /// Converts the sensor's exposure limits and current value to this class's units by
        /// dividing by 1000. Every output is 0 whenever it returns false.
        /// </summary>
        public override bool GetExposureInfo(out double min, out double current, out double max)
        {
            min = current = max = 0.0;
            if (!IsConnected())
                return false;

            try
            {
                GoSetup setup = Sensor.Setup;
                min = setup.GetExposureLimitMin(GoRole.GoRoleMain) / 1000.0;
                max = setup.GetExposureLimitMax(GoRole.GoRoleMain) / 1000.0;
                current = setup.GetExposure(GoRole.GoRoleMain) / 1000.0;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public Boolean GetExposureMode()
        {
            return showHighExposure;
        }

        /// <summary>
        /// Only a change of mode applies a new exposure. For example, with a base of 20 and a span
        /// of 100, switching to high mode sets 120, and switching back sets 20.
        /// </summary>
        public void SetExposureMode(Boolean highExposureMode)
        {
            if (showHighExposure != highExposureMode)
            {
                showHighExposure = highExposureMode;
                var newExposure = showHighExposure ? scanExposure + hdrExposureSize : scanExposure;
                SetExposure(newExposure);
            }
        }

        /// <summary>
        /// Passes the HDR step setting as the step value and the increment factor setting as the
        /// multiplier.
        /// </summary>
        public override void IncrementExposure(int nSteps)
        {
            if (!IsConnected())
                return;

            AdjustExposure(nSteps,
                           Properties.Settings.Default.Scanning_HDR_ExposureStepSize_G3,
                           Properties.Settings.Default.Scanning_HDR_ExposureIncrementFactor_G3);
        }

        /// <summary>
        /// Adds nSteps × stepVal to the current exposure and scales the result by factor. For
        /// example, a current value of 20, a step of 5, 2 steps and a factor of 1.0 give 30. A
        /// negative result becomes 0.01 and a result above the maximum is capped; the sensor
        /// minimum is not applied here.
        /// </summary>
        public bool AdjustExposure(int nSteps, double stepVal, double factor)
        {
            if (!IsConnected())
                return false;

            double min, current, max;
            if (!GetExposureInfo(out min, out current, out max))
                return false;
            double newtimeus = (current + stepVal * nSteps) * factor;
            if (newtimeus < 0) newtimeus = 0.01;
            if (newtimeus > max) newtimeus = max;
            return SetExposure(newtimeus);
        }

        public override double GetExposureSize()
        {
            return hdrExposureSize;
        }

        public override bool SetExposureSize(double size)
        {
            hdrExposureSize = size;
            return true;
        }

        public override double GetMarkerExposure()
        {
            return markerExposure;
        }

        /// <summary>
        /// Stores the current exposure. When the exposure info cannot be read, GetExposureInfo sets
        /// its outputs to 0, so the stored value becomes 0.
        /// </summary>
        public override void SetMarkerExposure()
        {
            double tempMin, tempCurrent, tempMax;
            GetExposureInfo(out tempMin, out tempCurrent, out tempMax);
            markerExposure = tempCurrent;
        }

        public override void ClearMarkerExposure()
        {
            markerExposure = 0.0;
        }

        /// <summary>
        /// Reports false regardless of markerExposure.
        /// </summary>
        public override bool HasMarkerExposure()
        {
            return false;
        }

        /// <summary>
        /// Turns off the maximum-frame-rate flag so the explicit rate is applied. While video is
        /// running, the change is wrapped in a pause and resume. SDK exceptions are rethrown to the
        /// caller.
        /// </summary>
        protected override bool DoSetFrameRate(double frameRate)
        {
            if (!IsConnected())
                return false;
            try
            {
                var setup = Sensor.Setup;

                if (IsVideoRunning())
                {
                    PauseLiveVideo();
                    setup.MaxFrameRateEnabled = false;
                    setup.FrameRate = frameRate;
                    Sensor.Flush();
                    ResumeLiveVideo();
                }
                else
                {
                    setup.MaxFrameRateEnabled = false;
                    setup.FrameRate = frameRate;
                    Sensor.Flush();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// The sensor is refreshed before the values are read. max is passed through Utility.Clamp
        /// with 0 and the frame-rate limit setting before it is returned.
        /// </summary>
        public override bool GetFrameRateInfo(out double min, out double current, out double max)
        {
            min = current = max = 0.0;

            Sensor.Refresh();

            if (!IsConnected())
                return false;

            try
            {
                var setup = Sensor.Setup;
                min = setup.FrameRateLimitMin;
                max = setup.FrameRateLimitMax;
                max = Utility.Clamp(0.0, max, (double)Properties.Settings.Default.Scanning_G3_FrameRateMaxLimit);
                current = setup.FrameRate;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An algorithm of -1 leaves the current algorithm as it is and changes only the enabled
        /// flag. While video is running, the change is wrapped in a pause and resume. Exceptions
        /// are rethrown.
        /// </summary>
        public bool SetReduceOcclusion(bool enabled, Int32 algorithm = -1)
        {
            if (!IsConnected())
                return false;

            try
            {
                var setup = Sensor.Setup;

                if (IsVideoRunning())
                {
                    PauseLiveVideo();
                    setup.OcclusionReductionEnabled = enabled;
                    if (algorithm != -1)
                    {
                        setup.OcclusionReductionAlg = (GoOcclusionReductionAlg)algorithm;
                    }
                    Sensor.Flush();
                    ResumeLiveVideo();
                }
                else
                {
                    setup.OcclusionReductionEnabled = enabled;
                    if (algorithm != -1)
                    {
                        setup.OcclusionReductionAlg = (GoOcclusionReductionAlg)algorithm;
                    }
                    Sensor.Flush();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Returns true whenever connected, even if reading throws. In that case the outputs keep
        /// whatever was read before the failure, or false and 0.
        /// </summary>
        public bool GetReduceOcclusionInfo(out bool enabled, out Int32 algorithm)
        {
            enabled = false;
            algorithm = 0;
            if (!IsConnected())
            {
                return false;
            }

            try
            {
                var setup = Sensor.Setup;
                enabled = setup.OcclusionReductionEnabled;
                algorithm = (Int32)setup.OcclusionReductionAlg;
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Looks the sensor up again by Id and replaces the Sensor field before applying the
        /// address. Parse or SDK errors are rethrown to the caller.
        /// </summary>
        public bool SetNetworkInfo(NetworkInformation netInfo)
        {
            Sensor = Engine.GetSensor(this.Id);
            if (Sensor == null)
            {
                return false;
            }

            try
            {
                GoAddressInfo addressInfo = new GoAddressInfo();
                addressInfo.Address = Lmi3d.Zen.Io.KIpAddress.Parse(netInfo.IPAddress);
                addressInfo.Mask = Lmi3d.Zen.Io.KIpAddress.Parse(netInfo.Mask);
                addressInfo.Gateway = Lmi3d.Zen.Io.KIpAddress.Parse(netInfo.Gateway);
                addressInfo.UseDhcp = netInfo.UseDHCP;
                Sensor.SetAddress(addressInfo, true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Also replaces the Sensor field with a fresh lookup. It returns false with netInfo null
        /// when the sensor is not found, and false when reading the address throws.
        /// </summary>
        public bool GetNetworkInfo(out NetworkInformation netInfo)
        {
            netInfo = null;
            Sensor = Engine.GetSensor(this.Id);
            if (Sensor == null)
            {
                return false;
            }

            try
            {
                GoAddressInfo addressInfo = Sensor.Address();
                netInfo = new NetworkInformation();
                netInfo.IPAddress = addressInfo.Address.ToString();
                netInfo.Mask = addressInfo.Mask.ToString();
                netInfo.Gateway = addressInfo.Gateway.ToString();
                netInfo.UseDHCP = addressInfo.UseDhcp;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool SetAcceleratorEnabled(bool enabled)
        {
            acceleratorEnabled = enabled;
            return true;
        }

        public bool GetAcceleratorEnabled(out bool enabled)
        {
            enabled = acceleratorEnabled;
            return true;
        }

        /// <summary>
        /// Checks every active TCP listener on any local address for the given port number.
        /// </summary>
        public static Boolean PortInUse(Int32 port)
        {
            Boolean inUse = false;

            System.Net.NetworkInformation.IPGlobalProperties ipGlobalProps = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            System.Net.IPEndPoint[] ipEndPoints = ipGlobalProps.GetActiveTcpListeners();

            foreach (System.Net.IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }

        /// <summary>
        /// Asks the sensor to set its own exposure, then waits for ScanDataHandler to apply the
        /// finished calibration result and set AutoExpsoureEvent. It returns false after 10 s
        /// without a result. hdrRecommended stays false.
        /// </summary>
        public override bool AutoSetExposure(out bool hdrRecommended)
        {
            hdrRecommended = false;

            if (!IsConnected())
                return false;

            AutoExpsoureEvent.Reset();
            Sensor.ExposureAutoSet(GoRole.GoRoleMain);

            const int autoTimeoutMs = 10 * 1000; // 10 seconds

            Stopwatch w = Stopwatch.StartNew();
            // Waits in 100 ms slices so the elapsed time can be checked against the 10 s limit
            // between waits.
            while (!AutoExpsoureEvent.WaitOne(100))
            {
                if (w.ElapsedMilliseconds > autoTimeoutMs)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
