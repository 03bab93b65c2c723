// Stand-in for Camera_Net (a WinForms DirectShow camera control): lists DirectShowLib's stand-in device, opens it
// and hands back blank snapshots of its resolution. It shows no video and no property page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DirectShowLib;

namespace Camera_NET
{
    public class Resolution
    {
        public Resolution(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
    }

    public class CameraChoice
    {
        public List<DsDevice> Devices { get; } = new List<DsDevice>();
        public void UpdateDeviceList() { Devices.Clear(); Devices.AddRange(DsDevice.VideoInputDevices); }
    }

    public class Camera
    {
        /// <summary>The device's own settings window; the stand-in device has none.</summary>
        public static void DisplayPropertyPage_Device(DsMoniker moniker, IntPtr hwndOwner) { }
    }

    public class CameraControl : UserControl
    {
        public DsMoniker Moniker { get; private set; }
        public Resolution Resolution { get; private set; }

        public void SetCamera(DsMoniker moniker, Resolution resolution)
        {
            if (moniker == null) throw new ArgumentNullException(nameof(moniker));
            Moniker = moniker;
            Resolution = resolution ?? new Resolution(1280, 720);
        }

        public void CloseCamera() { Moniker = null; Resolution = null; }

        public Bitmap SnapshotSourceImage()
        {
            if (Moniker == null) throw new InvalidOperationException("No camera is open");
            return new Bitmap(Resolution.Width, Resolution.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }
    }
}
