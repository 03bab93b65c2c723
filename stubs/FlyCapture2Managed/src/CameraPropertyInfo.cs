// Stand-in for FlyCapture2Managed (camera SDK), camera part: the range of a camera property.
namespace FlyCapture2Managed
{
    public partial class CameraPropertyInfo
    {
        public PropertyType type;
        public bool present;
        public float absMin, absMax;
    }
}
