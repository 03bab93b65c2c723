// Stand-in for FlyCapture2Managed (camera SDK), camera part: the kinds of camera property.
namespace FlyCapture2Managed
{
    public enum PropertyType { Brightness, AutoExposure, Sharpness, WhiteBalance, Hue, Saturation, Gamma, Iris, Focus, Zoom, Pan, Tilt, Shutter, Gain, TriggerMode, TriggerDelay, FrameRate, Temperature }
}
