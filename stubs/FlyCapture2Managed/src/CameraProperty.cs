// Stand-in for FlyCapture2Managed (camera SDK), camera part: the value of a camera property.
namespace FlyCapture2Managed
{
    public partial class CameraProperty
    {
        public PropertyType type;
        public bool present, absControl, onePush, onOff = true, autoManualMode;
        public uint valueA, valueB;
        public float absValue;
        internal CameraProperty Copy() { return (CameraProperty)MemberwiseClone(); }
    }
}
