// Stand-in for FlyCapture2Managed (camera SDK): the bus with the one stand-in camera.
namespace FlyCapture2Managed
{
    public partial class ManagedBusManager
    {
        public uint GetNumOfCameras() { return 1; }

        public ManagedPGRGuid GetCameraFromIndex(uint index)
        {
            if (index >= GetNumOfCameras())
                throw new FC2Exception("Invalid camera index " + index);
            return new ManagedPGRGuid(index);
        }
    }
}
