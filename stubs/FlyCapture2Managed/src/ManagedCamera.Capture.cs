// Stand-in for FlyCapture2Managed (camera SDK), camera part: properties, video modes, Format7 settings, trigger and capture of one camera.
// Each device keeps its settings while the process runs; every frame it hands back is blank, of its Format7 size.
using System.Collections.Generic;

namespace FlyCapture2Managed
{
    public partial class ManagedCamera : System.IDisposable
    {
        class DeviceState
        {
            internal readonly Dictionary<PropertyType, CameraProperty> properties = new Dictionary<PropertyType, CameraProperty>();
            internal VideoMode videoMode = VideoMode.VideoModeFormat7;
            internal FrameRate frameRate = FrameRate.FrameRateFormat7;
            internal Format7ImageSettings format7 = new Format7ImageSettings { width = 1280, height = 960, pixelFormat = PixelFormat.PixelFormatMono8 };
            internal TriggerMode trigger = new TriggerMode();
            internal bool capturing;
            internal int pendingTriggers;
            internal readonly Dictionary<uint, Format7ImageSettings> channels = new Dictionary<uint, Format7ImageSettings>();
        }
        static readonly Dictionary<uint, DeviceState> devices = new Dictionary<uint, DeviceState>();

        DeviceState State
        {
            get
            {
                Check();
                DeviceState s;
                if (!devices.TryGetValue(guid.index, out s))
                    devices[guid.index] = s = new DeviceState();
                return s;
            }
        }

        public bool IsConnected() { return guid != null; }
        public void Disconnect() { if (guid != null) State.capturing = false; guid = null; }
        public void Dispose() { Disconnect(); }

        public void WriteRegister(uint address, uint value) { WriteRegisterBlock(0, address, new[] { value }); }

        /// <summary>
        /// The ranges here are fixed per property type, and every property reports as present
        /// whatever the device; FlyCapture2 reads this information from the connected camera.
        /// </summary>
        public CameraPropertyInfo GetPropertyInfo(PropertyType type)
        {
            Check();
            switch (type)
            {
                case PropertyType.Shutter: return new CameraPropertyInfo { type = type, present = true, absMin = 0.01f, absMax = 3000f };
                case PropertyType.FrameRate: return new CameraPropertyInfo { type = type, present = true, absMin = 1f, absMax = 60f };
                default: return new CameraPropertyInfo { type = type, present = true, absMin = 0f, absMax = 100f };
            }
        }

        public CameraProperty GetProperty(PropertyType type)
        {
            CameraProperty p;
            if (!State.properties.TryGetValue(type, out p))
                p = new CameraProperty { type = type, present = true, absControl = true, absValue = type == PropertyType.Shutter ? 10f : type == PropertyType.FrameRate ? 30f : 0f };
            return p.Copy();
        }

        public void SetProperty(CameraProperty property)
        {
            CameraPropertyInfo info = GetPropertyInfo(property.type);
            if (property.absControl && (property.absValue < info.absMin || property.absValue > info.absMax))
                throw new FC2Exception("Property value out of range");
            State.properties[property.type] = property.Copy();
        }

        public void GetVideoModeAndFrameRate(ref VideoMode videoMode, ref FrameRate frameRate) { videoMode = State.videoMode; frameRate = State.frameRate; }
        public void SetVideoModeAndFrameRate(VideoMode videoMode, FrameRate frameRate) { State.videoMode = videoMode; State.frameRate = frameRate; }

        public Format7Info GetFormat7Info(Mode mode, ref bool supported)
        {
            Check();
            supported = mode == Mode.Mode0;
            return new Format7Info { mode = mode, maxWidth = 1280, maxHeight = 960,
                pixelFormatBitField = (uint)(PixelFormat.PixelFormatMono8 | PixelFormat.PixelFormatMono16 | PixelFormat.PixelFormatRaw8) };
        }

        public void GetFormat7Configuration(Format7ImageSettings imageSettings, ref uint packetSize, ref float percentage)
        {
            State.format7.CopyTo(imageSettings);
            // Packet size and percentage are fixed values here; FlyCapture2 reports the values the
            // camera is configured with.
            packetSize = 9000;
            percentage = 100f;
        }

        /// <summary>
        /// percentage is ignored in this stub, whereas FlyCapture2 uses it to set the packet size.
        /// </summary>
        public void SetFormat7Configuration(Format7ImageSettings imageSettings, float percentage)
        {
            bool supported = false;
            if ((GetFormat7Info(imageSettings.mode, ref supported).pixelFormatBitField & (uint)imageSettings.pixelFormat) == 0 || !supported)
                throw new FC2Exception("Format7 settings not supported");
            if (State.capturing)
                throw new FC2Exception("Camera is capturing");
            imageSettings.CopyTo(State.format7);
            State.videoMode = VideoMode.VideoModeFormat7;
        }

        /// <summary>Keeps the current Format7 settings in a memory channel of the camera.</summary>
        public void SaveToMemoryChannel(uint channel) { State.channels[channel] = State.format7.CopyTo(new Format7ImageSettings()); }

        public TriggerMode GetTriggerMode() { return State.trigger.Copy(); }
        public void SetTriggerMode(TriggerMode mode) { State.trigger = mode.Copy(); State.pendingTriggers = 0; }

        public void StartCapture()
        {
            if (State.capturing)
                throw new FC2Exception("Isochronous transfer has already been started");
            State.capturing = true;
            State.pendingTriggers = 0;
        }

        public void StopCapture()
        {
            if (!State.capturing)
                throw new FC2Exception("Isochronous transfer not started");
            State.capturing = false;
        }

        public void FireSoftwareTrigger()
        {
            if (!State.trigger.onOff)
                throw new FC2Exception("Trigger mode is off");
            State.pendingTriggers++;
        }

        /// <summary>The next frame: at once while free running, or one per fired trigger in trigger mode.</summary>
        public void RetrieveBuffer(ManagedImage image)
        {
            DeviceState s = State;
            if (!s.capturing)
                throw new FC2Exception("Isochronous transfer not started");
            if (s.trigger.onOff)
            {
                if (s.pendingTriggers == 0)
                    throw new FC2Exception("Timeout: no trigger was fired");
                s.pendingTriggers--;
            }
            image.Set((int)s.format7.width, (int)s.format7.height, s.format7.pixelFormat);
        }
    }
}
