// Stand-in for FlyCapture2Managed (camera SDK), camera part: the frame rates.
namespace FlyCapture2Managed { public enum FrameRate { FrameRate15 = 3, FrameRate30 = 4, FrameRate60 = 5, FrameRateFormat7 = 8, NumberOfFrameRates = 9 } }
