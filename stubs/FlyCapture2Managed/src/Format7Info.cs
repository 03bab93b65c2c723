// Stand-in for FlyCapture2Managed (camera SDK), camera part: what a Format7 mode supports.
namespace FlyCapture2Managed
{
    public partial class Format7Info
    {
        public Mode mode;
        public uint maxWidth, maxHeight, pixelFormatBitField;
    }
}
