// Stand-in for FlyCapture2Managed (camera SDK), camera part: the video modes.
namespace FlyCapture2Managed { public enum VideoMode { VideoMode640x480Y8 = 4, VideoMode1280x960Y8 = 15, VideoModeFormat7 = 23, NumberOfVideoModes = 24 } }
