// Stand-in for Basler.Pylon (camera SDK), camera part: the stand-in device's description and its sensor's starting values.
namespace Basler.Pylon
{
    internal partial class StandInCameraInfo
    {
        static StandInCameraInfo()
        {
            var v = Device.values;
            v["Width"] = 640L; v["Height"] = 480L; v["OffsetX"] = 0L; v["OffsetY"] = 0L;
            v["PixelFormat"] = "Mono8"; v["BinningHorizontal"] = 1L; v["BinningVertical"] = 1L;
        }

        public string this[string key]
        {
            get
            {
                // Only four keys answer, with fixed values; other keys throw, whereas pylon device
                // infos carry many more.
                switch (key)
                {
                    case CameraInfoKey.FriendlyName: return "Basler Stand-in Camera (" + SerialNumber + ")";
                    case CameraInfoKey.ModelName: return "Basler Stand-in Camera";
                    case CameraInfoKey.SerialNumber: return SerialNumber;
                    case CameraInfoKey.DeviceType: return DeviceType.Usb;
                }
                throw new System.ArgumentException("Unknown key " + key);
            }
        }
    }
}
