// Stand-in for Basler.Pylon (camera SDK): a camera opened on a found device.
using System;

namespace Basler.Pylon
{
    public partial class Camera : IDisposable
    {
        public ICameraInfo CameraInfo { get; private set; }
        public ParameterCollection Parameters { get; private set; }
        public bool IsOpen { get; private set; }

        public Camera(ICameraInfo info)
        {
            CameraInfo = info;
            Parameters = new ParameterCollection(this, ((StandInCameraInfo)info).values);
            Parameters.values["DeviceSerialNumber"] = info.SerialNumber;
        }

        /// <summary>
        /// Only sets IsOpen in this stub; pylon's Open connects to the device and fails if it
        /// cannot.
        /// </summary>
        public Camera Open() { IsOpen = true; return this; }
        public void Close() { IsOpen = false; }
        public void Dispose() { Close(); }
    }
}
