// Stand-in for FlyCapture2Managed (camera SDK): the description of a connected camera.
namespace FlyCapture2Managed
{
    public partial class CameraInfo
    {
        public uint serialNumber;
    }
}
