// Stand-in for FlyCapture2Managed (camera SDK): register address ranges of the camera memory.
namespace FlyCapture2Managed
{
    public static partial class ControlMemory
    {
        public const uint CONFIGROM_BASE_ADDRESS_HI = 0xFFFF;
        public const uint CONFIGROM_CSR_ADDRESS_RANGE = 0xF0000000;
    }
}
