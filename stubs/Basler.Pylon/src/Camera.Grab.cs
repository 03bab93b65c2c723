// Stand-in for Basler.Pylon (camera SDK), camera part: a camera found by serial number, its software trigger and its stream grabber.
using System;
using System.Linq;

namespace Basler.Pylon
{
    public partial class Camera
    {
        StreamGrabber streamGrabber;

        public Camera(string serialNumber)
            : this(CameraFinder.Enumerate().FirstOrDefault(i => i.SerialNumber == serialNumber) ?? throw new ArgumentException("No camera with serial number " + serialNumber))
        {
        }

        public event EventHandler<EventArgs> ConnectionLost;
        public StreamGrabber StreamGrabber { get { return streamGrabber ?? (streamGrabber = new StreamGrabber(this)); } }

        /// <summary>Exposes one blank frame of the current Width x Height and PixelFormat while grabbing.</summary>
        public void ExecuteSoftwareTrigger()
        {
            if (!IsOpen || !StreamGrabber.IsGrabbing)
                throw new InvalidOperationException("The camera is not grabbing.");
            long width = Parameters[PLCamera.Width].GetValue(), height = Parameters[PLCamera.Height].GetValue();
            PixelType type = Parameters[PLCamera.PixelFormat].GetValue() == PLCamera.PixelFormat.Mono8 ? PixelType.Mono8 : PixelType.RGB8packed;
            StreamGrabber.Deliver(new GrabResult((int)width, (int)height, type));
        }

        public bool WaitForFrameTriggerReady(int timeoutMs, TimeoutHandling timeoutHandling)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The camera is not open.");
            return true;
        }
    }
}
