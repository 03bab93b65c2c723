// Stand-in for the SpinnakerNET camera classes (Spinnaker camera SDK): one camera that connects, keeps the node
// values it is given and, on each software trigger while acquiring, hands back a blank frame of its Width x Height.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using SpinnakerNET.GenApi;

namespace SpinnakerNET
{
    public enum AcquisitionModeEnums { Continuous, SingleFrame, MultiFrame }
    public enum EventNotificationEnums { Off, On }
    public enum EventSelectorEnums { ExposureEnd, ExposureStart }
    public enum ExposureAutoEnums { Off, Once, Continuous }
    public enum GainAutoEnums { Off, Once, Continuous }
    public enum PixelFormatEnums { Mono8, Mono16, RGB8, BGR8, BGRa8, RGB8Packed, BayerRG8, BayerGB8 }
    public enum TriggerModeEnums { Off, On }
    public enum TriggerOverlapEnums { Off, ReadOut }
    public enum TriggerSourceEnums { Software, Line0 }
    public enum StreamBufferHandlingModeEnum { OldestFirst, OldestFirstOverwrite, NewestOnly, NewestFirst }
    public enum ColorProcessingAlgorithm { NO_COLOR_PROCESSING, NEAREST_NEIGHBOR, EDGE_SENSING, HQ_LINEAR, RIGOROUS, IPP, DIRECTIONAL_FILTER, HIGH_QUALITY }

    public class SpinnakerException : Exception { public SpinnakerException(string message) : base(message) { } }

    public interface IManagedImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        bool IsIncomplete { get; }
        int ImageStatus { get; }
        Bitmap bitmap { get; }
        IManagedImage Convert(PixelFormatEnums format, ColorProcessingAlgorithm algorithm);
        void Release();
    }

    public class ManagedImage : IManagedImage
    {
        PixelFormatEnums format = PixelFormatEnums.Mono8;
        Bitmap bmp;
        public ManagedImage() { }
        public ManagedImage(IManagedImage image) : this(image.Width, image.Height, ((ManagedImage)image).format) { }
        internal ManagedImage(int width, int height, PixelFormatEnums format) { Width = width; Height = height; this.format = format; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// No frame is ever incomplete here and the status is always 0, whereas the SDK flags
        /// frames that arrive incomplete.
        /// </summary>
        public bool IsIncomplete => false;
        public int ImageStatus => 0;

        /// <summary>A blank bitmap of the frame's size: 8 bit grey for mono formats, else 24 bit colour.</summary>
        public Bitmap bitmap
        {
            get
            {
                if (bmp != null) return bmp;
                bool mono = format.ToString().StartsWith("Mono");
                bmp = new Bitmap(Width, Height, mono ? PixelFormat.Format8bppIndexed : PixelFormat.Format24bppRgb);
                if (mono)
                {
                    ColorPalette palette = bmp.Palette;
                    for (int i = 0; i < 256; i++) palette.Entries[i] = Color.FromArgb(i, i, i);
                    bmp.Palette = palette;
                }
                return bmp;
            }
        }
        /// <summary>
        /// The algorithm is ignored and no pixels are converted: the result is a new blank image of
        /// the same size in the requested format.
        /// </summary>
        public IManagedImage Convert(PixelFormatEnums format, ColorProcessingAlgorithm algorithm) => new ManagedImage(Width, Height, format);
        /// <summary>
        /// Does nothing here, whereas in Spinnaker Release hands the image buffer back to the
        /// stream.
        /// </summary>
        public void Release() { }
        public void Dispose() { bmp?.Dispose(); bmp = null; }
    }

    public abstract class ManagedImageEvent : IDisposable
    {
        protected internal abstract void OnImageEvent(ManagedImage image);
        public void Dispose() { }
    }

    public abstract class ManagedDeviceEvent : IDisposable
    {
        protected internal abstract void OnDeviceEvent(string eventName);
        public void Dispose() { }
    }

    public class TLDeviceInfo { public string DeviceID { get; internal set; } }
    public class TLStreamInfo { public long StreamDefaultBufferCountMax => 1000; }

    public interface IManagedCamera : IDisposable
    {
        string DeviceModelName { get; }
        TLDeviceInfo TLDevice { get; }
        TLStreamInfo TLStream { get; }
        ICommand TriggerSoftware { get; }
        void Init();
        void DeInit();
        bool IsValid();
        bool IsInitialized();
        bool IsStreaming();
        INodeMap GetNodeMap();
        INodeMap GetTLDeviceNodeMap();
        INodeMap GetTLStreamNodeMap();
        void BeginAcquisition();
        void EndAcquisition();
        void RegisterEvent(ManagedImageEvent e);
        void RegisterEvent(ManagedDeviceEvent e);
        void UnregisterEvent(ManagedImageEvent e);
        void UnregisterEvent(ManagedDeviceEvent e);
        IManagedImage GetNextImage(ulong timeout);
    }

    /// <summary>The one stand-in camera.</summary>
    public class ManagedCamera : IManagedCamera
    {
        internal static readonly ManagedCamera Instance = new ManagedCamera("17000001");
        readonly NodeMap nodeMap, streamNodeMap = new NodeMap("", "", 0, 0);
        readonly Node trigger;
        readonly List<ManagedImageEvent> imageEvents = new List<ManagedImageEvent>();
        readonly List<ManagedDeviceEvent> deviceEvents = new List<ManagedDeviceEvent>();
        readonly Queue<ManagedImage> buffer = new Queue<ManagedImage>();
        bool initialized, streaming;

        ManagedCamera(string serial)
        {
            nodeMap = new NodeMap(serial, "Spinnaker Stand-in Camera", 1280, 1024);
            TLDevice = new TLDeviceInfo { DeviceID = serial };
            trigger = nodeMap.Add(new Node("TriggerSoftware", null) { execute = Trigger });
        }

        public string DeviceModelName => nodeMap.GetNode<IString>("DeviceModelName").Value;
        public TLDeviceInfo TLDevice { get; }
        public TLStreamInfo TLStream { get; } = new TLStreamInfo();
        public ICommand TriggerSoftware => trigger;
        public void Init() { initialized = true; }
        public void DeInit() { initialized = false; streaming = false; }
        public bool IsValid() => true;
        public bool IsInitialized() => initialized;
        public bool IsStreaming() => streaming;
        public INodeMap GetNodeMap() => nodeMap;
        /// <summary>
        /// Returns the same map as GetNodeMap in this stub, whereas Spinnaker gives the transport
        /// layer device its own node map.
        /// </summary>
        public INodeMap GetTLDeviceNodeMap() => nodeMap;
        public INodeMap GetTLStreamNodeMap() => streamNodeMap;
        public void BeginAcquisition() { if (!initialized) throw new SpinnakerException("Camera is not initialized"); streaming = true; }
        public void EndAcquisition() { streaming = false; buffer.Clear(); }
        public void RegisterEvent(ManagedImageEvent e) { imageEvents.Add(e); }
        public void RegisterEvent(ManagedDeviceEvent e) { deviceEvents.Add(e); }
        public void UnregisterEvent(ManagedImageEvent e) { imageEvents.Remove(e); }
        public void UnregisterEvent(ManagedDeviceEvent e) { deviceEvents.Remove(e); }
        public void Dispose() { }

        public IManagedImage GetNextImage(ulong timeout)
        {
            // The timeout is ignored: an empty buffer throws at once instead of waiting up to
            // timeout milliseconds for a frame.
            if (buffer.Count == 0) throw new SpinnakerException("No image in the buffer");
            return buffer.Dequeue();
        }

        /// <summary>A software trigger exposes one blank frame of the current size and format.</summary>
        void Trigger()
        {
            if (!streaming) throw new SpinnakerException("Camera is not acquiring");
            PixelFormatEnums format;
            Enum.TryParse(nodeMap.GetNode<IEnum>("PixelFormat").Value, out format);
            var image = new ManagedImage((int)nodeMap.GetNode<IInteger>("Width").Value, (int)nodeMap.GetNode<IInteger>("Height").Value, format);
            if (imageEvents.Count == 0) buffer.Enqueue(image);
            foreach (var e in imageEvents.ToArray()) e.OnImageEvent(image);
            // Every registered device handler gets an exposure end event on each trigger, whatever
            // the event selector and notification nodes are set to, whereas Spinnaker sends such
            // events only once they are enabled.
            foreach (var e in deviceEvents.ToArray()) e.OnDeviceEvent("EventExposureEnd");
        }
    }

    public interface IManagedSystem : IDisposable { List<IManagedCamera> GetCameras(); }

    public class ManagedSystem : IManagedSystem
    {
        public List<IManagedCamera> GetCameras() => new List<IManagedCamera> { ManagedCamera.Instance };
        public void Dispose() { }
    }
}
