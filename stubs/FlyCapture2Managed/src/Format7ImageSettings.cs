// Stand-in for FlyCapture2Managed (camera SDK), camera part: the Format7 image size, offset and pixel format.
namespace FlyCapture2Managed
{
    public partial class Format7ImageSettings
    {
        public Mode mode;
        public uint offsetX, offsetY, width, height;
        public PixelFormat pixelFormat;
        internal Format7ImageSettings CopyTo(Format7ImageSettings d)
        {
            d.mode = mode; d.offsetX = offsetX; d.offsetY = offsetY; d.width = width; d.height = height; d.pixelFormat = pixelFormat;
            return d;
        }
    }
}
