// Stand-in for Basler.Pylon (camera SDK), camera part: a blank frame (all pixels 0).
namespace Basler.Pylon
{
    internal partial class GrabResult : IGrabResult
    {
        internal GrabResult(int width, int height, PixelType type)
        {
            Width = width; Height = height; PixelTypeValue = type;
            PixelData = new byte[width * height * (type == PixelType.Mono8 ? 1 : 3)];
        }
        public int Width { get; }
        public int Height { get; }
        public object PixelData { get; }
        public PixelType PixelTypeValue { get; }
        /// <summary>
        /// Always true in this stub; pylon reports whether the grab actually succeeded.
        /// </summary>
        public bool GrabSucceeded { get { return true; } }
        public int ErrorCode { get { return 0; } }
        public string ErrorDescription { get { return ""; } }
        public IGrabResult Clone() { return new GrabResult(Width, Height, PixelTypeValue); }
        public void Dispose() { }
    }
}
