// Stand-in for DirectShowLib (DirectShow interop): one video input device, whose filter keeps the camera
// control values it is given. It captures nothing itself; Camera_NET's stand-in hands back its frames.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public enum CameraControlProperty { Pan, Tilt, Roll, Zoom, Exposure, Iris, Focus }
    [Flags] public enum CameraControlFlags { None = 0, Auto = 1, Manual = 2 }

    public interface IBaseFilter { }
    public interface IAMCameraControl
    {
        int GetRange(CameraControlProperty property, out int min, out int max, out int steppingDelta, out int defaultValue, out CameraControlFlags flags);
        int Get(CameraControlProperty property, out int value, out CameraControlFlags flags);
        int Set(CameraControlProperty property, int value, CameraControlFlags flags);
    }
    public interface IAMVideoCompression { int get_KeyFrameRate(ref int keyFrameRate); }

    /// <summary>The device's capture filter: keeps the control values that are set (exposure -13..-1, as log2 seconds).</summary>
    public class DsFilter : IBaseFilter, IAMCameraControl, IAMVideoCompression
    {
        readonly Dictionary<CameraControlProperty, int> values = new Dictionary<CameraControlProperty, int>();
        readonly Dictionary<CameraControlProperty, CameraControlFlags> flags = new Dictionary<CameraControlProperty, CameraControlFlags>();
        public int GetRange(CameraControlProperty property, out int min, out int max, out int steppingDelta, out int defaultValue, out CameraControlFlags flags)
        {
            min = -13; max = -1; steppingDelta = 1; defaultValue = -6; flags = CameraControlFlags.Auto | CameraControlFlags.Manual;
            return 0;
        }
        public int Get(CameraControlProperty property, out int value, out CameraControlFlags flags)
        {
            if (!values.TryGetValue(property, out value)) value = -6;
            if (!this.flags.TryGetValue(property, out flags)) flags = CameraControlFlags.Auto;
            return 0;
        }
        public int Set(CameraControlProperty property, int value, CameraControlFlags flags)
        {
            values[property] = value; this.flags[property] = flags;
            return 0;
        }
        public int get_KeyFrameRate(ref int keyFrameRate) { keyFrameRate = 30; return 0; }
    }

    /// <summary>Names a device; binding it gives the device's filter.</summary>
    public class DsMoniker
    {
        internal readonly DsFilter filter = new DsFilter();
        public void BindToObject(IBindCtx bindContext, IMoniker left, ref Guid riid, out object result) { result = filter; }
    }

    public class DsDevice
    {
        public static readonly List<DsDevice> VideoInputDevices = new List<DsDevice>
        {
            new DsDevice { Name = "DirectShow Stand-in Camera", DevicePath = @"\\?\usb#vid_0000&pid_0001#standin", Mon = new DsMoniker() }
        };
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public DsMoniker Mon { get; private set; }
    }
}
