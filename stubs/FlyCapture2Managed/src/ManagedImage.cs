// Stand-in for FlyCapture2Managed (camera SDK), camera part: an image buffer: blank pixels of its size and format.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FlyCapture2Managed
{
    public partial class ManagedImage : IDisposable
    {
        Bitmap bmp;
        public uint cols { get; private set; }
        public uint rows { get; private set; }
        public PixelFormat pixelFormat { get; private set; }

        internal void Set(int width, int height, PixelFormat format)
        {
            Dispose();
            cols = (uint)width; rows = (uint)height; pixelFormat = format;
        }

        public void Convert(PixelFormat format, ManagedImage destination)
        {
            if (cols == 0)
                throw new FC2Exception("Image is empty");
            // Only the size and format are passed on, since there are no pixels; FlyCapture2's
            // Convert converts the image data into the new format.
            destination.Set((int)cols, (int)rows, format);
        }

        /// <summary>8 bit grey for mono formats, else 24 bit colour.</summary>
        public Bitmap bitmap
        {
            get
            {
                if (bmp != null || cols == 0)
                    return bmp;
                bool mono = pixelFormat == PixelFormat.PixelFormatMono8 || pixelFormat == PixelFormat.PixelFormatMono16 || pixelFormat == PixelFormat.PixelFormatMono12;
                bmp = new Bitmap((int)cols, (int)rows, mono ? System.Drawing.Imaging.PixelFormat.Format8bppIndexed : System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                if (mono)
                {
                    ColorPalette palette = bmp.Palette;
                    for (int i = 0; i < 256; i++)
                        palette.Entries[i] = Color.FromArgb(i, i, i);
                    bmp.Palette = palette;
                }
                return bmp;
            }
        }

        public void Dispose() { if (bmp != null) bmp.Dispose(); bmp = null; }
    }
}
