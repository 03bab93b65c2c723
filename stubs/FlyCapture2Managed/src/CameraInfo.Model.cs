// Stand-in for FlyCapture2Managed (camera SDK), camera part: the model of the stand-in camera, a monochrome one.
namespace FlyCapture2Managed
{
    public partial class CameraInfo
    {
        public string modelName { get { return "FlyCapture2 Stand-in Camera"; } }
        public bool isColorCamera { get { return false; } }
    }
}
