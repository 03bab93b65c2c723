// Stand-in for Basler.Pylon (camera SDK), camera part: the transport layer kinds.
namespace Basler.Pylon
{
    public static partial class DeviceType
    {
        public const string GigE = "BaslerGigE", Usb = "BaslerUsb";
    }
}
