// Stand-in for FlyCapture2Managed (camera SDK), camera part: pixel formats, one bit each as in Format7Info.pixelFormatBitField.
namespace FlyCapture2Managed
{
    [System.Flags]
    public enum PixelFormat : uint
    {
        PixelFormatMono8 = 0x80000000, PixelFormat411Yuv8 = 0x40000000, PixelFormat422Yuv8 = 0x20000000, PixelFormat444Yuv8 = 0x10000000,
        PixelFormatRgb8 = 0x08000000, PixelFormatMono16 = 0x04000000, PixelFormatRgb16 = 0x02000000, PixelFormatRaw8 = 0x00400000,
        PixelFormatRaw16 = 0x00200000, PixelFormatMono12 = 0x00100000, PixelFormatBgr = 0x80000008, PixelFormatRgb = PixelFormatRgb8
    }
}
