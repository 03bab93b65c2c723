// Stand-in for Basler.Pylon (camera SDK), camera part: the keys of a found camera's description.
namespace Basler.Pylon
{
    public static partial class CameraInfoKey
    {
        public const string FriendlyName = "FriendlyName", ModelName = "ModelName", SerialNumber = "SerialNumber", DeviceType = "DeviceType";
    }
}
