// Stand-in for Lmi3d.GoSdk and Lmi3d.GoSdk.Outputs (the 3D sensor vendor's .NET SDK): a plain device stand-in.
// The system holds one sensor (id 1, on this machine's address), which connects, keeps every setting it is given
// and, while started, hands its data handler blank data of the size asked for: on each software trigger a surface
// (active area / spacing points) and its intensity image, or one video frame per camera; in preview mode with the
// automatic trigger, video frames at the frame rate; on ExposureAutoSet, a finished exposure result holding the
// current exposure. It measures and computes nothing.
using System;
using System.Collections.Generic;
using System.Threading;
using Lmi3d.GoSdk.Messages;
using Lmi3d.GoSdk.Outputs;
using Lmi3d.Zen;
using Lmi3d.Zen.Io;

namespace Lmi3d.GoSdk
{
    public enum GoRole { GoRoleMain }
    public enum GoMode { GoModePreview, GoModeSurface3d }
    public enum GoTrigger { GoTriggerAuto, GoTriggerSoftware, GoTriggerInput }
    public enum GoExposureMode { GoExposureModeFixed, GoExposureModeMultiStep }
    public enum GoSensorFamily { GoSensorFamily_Go, GoSensorFamily_G3 }
    public enum GoPatternSequenceType { GoPatternSequenceTypeDefault, GoPatternSequenceTypeSolidRed, GoPatternSequenceTypeFocus }
    public enum GoOcclusionReductionAlg { GoOcclusionReductionAlgStandard, GoOcclusionReductionAlgHighQuality }
    public enum GoAlgorithmStatus { GoAlgorithmStatus_Running, GoAlgorithmStatus_Finished }
    public enum GoPixelType { GoPixelTypeMono8 }

    public static class GoSdkLib
    {
        /// <summary>
        /// Construct is empty in this stub, while the GoSdk's Construct sets up the SDK library
        /// before any other call is made.
        /// </summary>
        public static void Construct() { }
    }

    public delegate void GoDataHandler(GoDataSet dataSet);

    public class GoSystem
    {
        // The one sensor on the network: it outlives each system object, as a device does.
        static readonly GoSensor device = new GoSensor();

        public long SensorCount { get { return 1; } }
        public GoSensor GetSensor(long index)
        {
            if (index != 0) throw new KException("No sensor at index " + index);
            return device;
        }
        public GoSensor FindSensorById(uint id)
        {
            if (id != device.Id) throw new KException("Sensor " + id + " not found");
            return device;
        }
        /// <summary>
        /// Refresh does nothing here, since the sensor list is fixed; in the GoSdk it updates the
        /// system's view of its sensors.
        /// </summary>
        public void Refresh() { }
        public void Stop() { if (device.IsConnected()) device.Stop(); }
        public KVersion SdkVersion() { return new KVersion(1, 0, 0, 0); }
    }

    public class GoAddressInfo
    {
        public KIpAddress Address { get; set; }
        public KIpAddress Mask { get; set; }
        public KIpAddress Gateway { get; set; }
        public bool UseDhcp { get; set; }
    }

    public class GoAccelerator
    {
        readonly HashSet<GoSensor> attached = new HashSet<GoSensor>();
        /// <summary>
        /// Start and Stop are empty in this stub, so Attach only records the sensor; the GoSdk's
        /// accelerator runs data processing for the sensors attached to it.
        /// </summary>
        public void Start() { }
        public void Stop() { }
        public void Attach(GoSensor sensor) { attached.Add(sensor); }
        public void Detach(GoSensor sensor) { attached.Remove(sensor); }
        public bool IsAttached(GoSensor sensor) { return attached.Contains(sensor); }
    }

    public class GoDataSet : KObject
    {
        internal readonly List<GoDataMsg> messages = new List<GoDataMsg>();
        public long Count { get { return messages.Count; } }
        public KObject Get(long index) { return messages[(int)index]; }
        public override void Dispose() { foreach (var m in messages) m.Dispose(); }
    }

    public class GoSensor
    {
        const int cameraWidth = 640, cameraHeight = 480;
        volatile bool running;
        bool connected, dataEnabled;
        GoDataHandler handler;
        Thread videoThread;
        GoAddressInfo address = new GoAddressInfo { Address = KIpAddress.Parse("127.0.0.1"), Mask = KIpAddress.Parse("255.0.0.0"), Gateway = KIpAddress.Parse("0.0.0.0") };

        public uint Id { get { return 1; } }
        public GoSensorFamily Family { get { return GoSensorFamily.GoSensorFamily_G3; } }
        public string Model { get { return "G3 stand-in"; } }
        public KVersion FirmwareVersion { get; } = new KVersion(1, 0, 0, 0);
        public GoRole Role { get { return GoRole.GoRoleMain; } }
        public GoSetup Setup { get; } = new GoSetup();
        public GoOutput Output { get; } = new GoOutput();

        public void Connect() { connected = true; }
        public void Disconnect() { if (running) Stop(); connected = false; }
        public bool IsConnected() { return connected; }
        /// <summary>
        /// IsCompatible always gives true here, while the GoSdk checks the sensor's firmware
        /// against the SDK.
        /// </summary>
        public bool IsCompatible() { return true; }
        public void Refresh() { }
        /// <summary>
        /// Flush is empty here, so data already queued by Trigger or ExposureAutoSet is still
        /// delivered; the GoSdk's Flush discards data not yet received.
        /// </summary>
        public void Flush() { }
        public void EnableData(bool enable) { dataEnabled = enable; }
        public void SetDataHandler(GoDataHandler dataHandler) { handler = dataHandler; }
        public GoAddressInfo Address() { return address; }
        /// <summary>
        /// The wait argument is ignored and the new address applies at once here; in the GoSdk,
        /// wait makes the call block until the sensor is back on its new address.
        /// </summary>
        public void SetAddress(GoAddressInfo info, bool wait) { address = info; }

        void CheckConnected()
        {
            if (!connected) throw new KException("Sensor " + Id + " is not connected");
        }

        // Starting again restarts the sensor with its current settings.
        public void Start()
        {
            if (running) Stop();
            CheckConnected();
            running = true;
            if (Setup.ScanMode == GoMode.GoModePreview && Setup.TriggerSource == GoTrigger.GoTriggerAuto)
            {
                videoThread = new Thread(() =>
                {
                    while (running)
                    {
                        Deliver(Capture());
                        Thread.Sleep((int)(1000 / Math.Max(1.0, Setup.MaxFrameRateEnabled ? Setup.FrameRateLimitMax : Setup.FrameRate)));
                    }
                }) { IsBackground = true };
                videoThread.Start();
            }
        }

        public void Stop()
        {
            CheckConnected();
            running = false;
            if (videoThread != null && videoThread != Thread.CurrentThread) videoThread.Join();
            videoThread = null;
        }

        public void Trigger()
        {
            CheckConnected();
            if (!running || Setup.TriggerSource != GoTrigger.GoTriggerSoftware) throw new KException("Sensor is not started for a software trigger");
            var data = Capture();
            ThreadPool.QueueUserWorkItem(_ => Deliver(data));
        }

        public void ExposureAutoSet(GoRole role)
        {
            CheckConnected();
            var data = new GoDataSet();
            data.messages.Add(new GoExposureCalMsg(GoAlgorithmStatus.GoAlgorithmStatus_Finished, Setup.GetExposure(role)));
            ThreadPool.QueueUserWorkItem(_ => Deliver(data));
        }

        // The blank data the current mode and output sources ask for.
        GoDataSet Capture()
        {
            var data = new GoDataSet();
            var sources = Output.GetEthernetAt(0).sources;
            if (Setup.ScanMode == GoMode.GoModePreview)
            {
                if (sources.Contains(GoOutputSource.Video))
                    for (int cam = 0; cam < 2; cam++) data.messages.Add(new GoVideoMsg(cam, cameraWidth, cameraHeight));
                return data;
            }
            double spacing = Setup.GetSpacingInterval(Role);
            long width = (long)Math.Round(Setup.GetActiveAreaWidth() / spacing), length = (long)Math.Round(Setup.GetActiveAreaLength() / spacing);
            if (sources.Contains(GoOutputSource.Surface))
                data.messages.Add(Setup.UniformSpacingEnabled ? (GoDataMsg)new GoUniformSurfaceMsg(width, length, spacing) : new GoSurfacePointCloudMsg(width, length, spacing));
            if (sources.Contains(GoOutputSource.SurfaceIntensity) && Setup.IntensityEnabled)
                data.messages.Add(new GoSurfaceIntensityMsg(width, length));
            return data;
        }

        void Deliver(GoDataSet data)
        {
            var h = handler;
            if (dataEnabled && h != null && data.Count > 0) h(data);
            data.Dispose();
        }
    }

    public class GoSetup
    {
        double exposure = 10000, spacing = 0.1, areaWidth = 60, areaLength = 60, areaHeight = 40;
        readonly List<double> exposureSteps = new List<double>();
        GoPatternSequenceType patternType;
        GoExposureMode exposureMode;
        int intensityStepIndex;

        public GoMode ScanMode { get; set; }
        public GoTrigger TriggerSource { get; set; }
        public bool UniformSpacingEnabled { get; set; } = true;
        public bool IntensityEnabled { get; set; } = true;
        public bool FlickerReductionModeAvailable { get { return true; } }
        public bool FlickerReductionModeEnabled { get; set; }
        public bool MaxFrameRateEnabled { get; set; } = true;
        public double FrameRate { get; set; } = 10;
        public double FrameRateLimitMin { get { return 1; } }
        public double FrameRateLimitMax { get { return 30; } }
        public bool OcclusionReductionEnabled { get; set; }
        public GoOcclusionReductionAlg OcclusionReductionAlg { get; set; }

        // Exposures are in microseconds, lengths in millimetres.
        public double GetExposure(GoRole role) { return exposure; }
        public void SetExposure(GoRole role, double microseconds) { exposure = microseconds; }
        public double GetExposureLimitMin(GoRole role) { return 10; }
        public double GetExposureLimitMax(GoRole role) { return 200000; }
        public void SetExposureMode(GoRole role, GoExposureMode mode) { exposureMode = mode; }
        public void ClearExposureSteps(GoRole role) { exposureSteps.Clear(); }
        public void AddExposureStep(GoRole role, double microseconds) { exposureSteps.Add(microseconds); }
        public long GetExposureStepCount(GoRole role) { return exposureSteps.Count; }
        public void SetIntensityStepIndex(GoRole role, int index) { intensityStepIndex = index; }

        public double GetSpacingInterval(GoRole role) { return spacing; }
        public void SetSpacingInterval(GoRole role, double value) { spacing = value; }
        public double GetSpacingIntervalLimitMin(GoRole role) { return 0.1; }
        public double GetSpacingIntervalLimitMax(GoRole role) { return 1.0; }

        internal double GetActiveAreaWidth() { return areaWidth; }
        internal double GetActiveAreaLength() { return areaLength; }
        public double GetActiveAreaWidthLimitMax(GoRole role) { return 60; }
        public double GetActiveAreaLengthLimitMax(GoRole role) { return 60; }
        public double GetActiveAreaHeightLimitMax(GoRole role) { return 40; }
        public void SetActiveAreaWidth(GoRole role, double value) { areaWidth = value; }
        public void SetActiveAreaLength(GoRole role, double value) { areaLength = value; }
        public void SetActiveAreaHeight(GoRole role, double value) { areaHeight = value; }

        public long GetPatternSequenceCount(GoRole role) { return 1; }
        public long GetPatternSequenceTypeOptionCount(GoRole role) { return Enum.GetValues(typeof(GoPatternSequenceType)).Length; }
        public GoPatternSequenceType GetPatternSequenceType(GoRole role) { return patternType; }
        public void SetPatternSequenceType(GoRole role, GoPatternSequenceType type) { patternType = type; }
    }
}

namespace Lmi3d.GoSdk.Outputs
{
    public enum GoOutputSource { Video, Surface, SurfaceIntensity }

    public class GoOutput
    {
        readonly GoEthernet ethernet = new GoEthernet();
        public GoEthernet GetEthernetAt(long index) { return ethernet; }
    }

    public class GoEthernet
    {
        internal readonly List<GoOutputSource> sources = new List<GoOutputSource>();
        public void ClearAllSources() { sources.Clear(); }
        /// <summary>
        /// id is ignored in this stub; the GoSdk uses it to choose which output of that source type
        /// is sent.
        /// </summary>
        public void AddSource(GoOutputSource source, long id) { sources.Add(source); }
    }
}
