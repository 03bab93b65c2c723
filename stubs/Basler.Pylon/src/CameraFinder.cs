// Stand-in for Basler.Pylon (camera SDK): lists the one stand-in device.
using System.Collections.Generic;

namespace Basler.Pylon
{
    public static partial class CameraFinder
    {
        public static List<ICameraInfo> Enumerate()
        {
            return new List<ICameraInfo> { StandInCameraInfo.Device };
        }
    }
}
