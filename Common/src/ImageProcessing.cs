/*
 * Static GDI+ bitmap helpers cover several jobs: thumbnail rendering through a native library,
 * resizing, hue recolouring, cropping, greyscale conversion, histograms and per-pixel arithmetic
 * on 8-bit indexed images. Most pixel work locks a bitmap with LockBits and then reaches the
 * locked bytes in one of three ways: by copying them into a managed array, through raw pointers,
 * or through BitmapAccessor8bpp. It unlocks the bitmap afterwards, and byte offsets follow
 * GetByteIndex as row times stride plus column times bytes per pixel. Erode sends a greyscale copy
 * through the sequential native image struct; BitmapToLORBELIXImage fills that struct with
 * unmanaged memory, which FreeLORBELIXImage must release. The nested ImageHDR and ScanHDRManager
 * classes gather several same-sized 8-bit images or scans into per-pixel state and later produce
 * combined 8-bit images from it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Drawing = System.Drawing;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using Common.Resources;
using Basler.Pylon;

namespace Common
{
    /// <summary>
    /// Collection of static utility methods used for image processing operations
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = true, StripAfterObfuscation = true)]
    public static class ImageProcessing
    {       
        /// <summary>
        /// Native renderer entry point. Both name arrays and the output path pass through custom
        /// UTF-8 marshalers. numMeshes tells the native side how many entries the arrays hold, and
        /// width and height set the rendered image size. generateThumbnail reads the result back
        /// from outputImage, so a successful call is expected to leave an image file there.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool
            CC_GenerateThumbnail([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler")] string[] ifsNames,
                                 [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler")] string[] trNames,
                                 int numMeshes,
                                 [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler")] string outputImage,
                                 int width, int height
                                 );

        /// <summary>
        /// Renders the given meshes into a small square image at outputImage, then replaces that
        /// file with a 100 by 100 JPEG that carries a 10-pixel black border. It returns false when
        /// the point count summed from Utility.CC_IFSNumPoints is zero or less. Out-of-memory and
        /// other exceptions from the render or the resize go through Report.Error, and its result
        /// is returned.
        /// </summary>
        [ProfileOnly]
        public static bool generateThumbnail(string[] ifsNames, string[] trNames, string outputImage)
        {
            bool success;

            // The point total drives the render size below. A total of zero or less means there is
            // nothing to draw, so the method stops before calling native code.
            int numPoints = 0;
            foreach (string filename in ifsNames)
                numPoints += Utility.CC_IFSNumPoints(filename);

            if (numPoints <= 0)
            {
                return false;
            }

            int targetRenderSize = 200;
            int targetRenderWidth = targetRenderSize, targetRenderHeight = targetRenderSize;

            // Width and height both equal targetRenderSize, so this ratio is 1 and
            // minConstituentPixels is just the rounded-up square root of the point count.
            double sc = Math.Min(targetRenderWidth / (double)targetRenderSize, targetRenderHeight / (double)targetRenderSize);
            // Example: 10,000 points give ceil(100 * 1) = 100, and 90,000 points give 300.
            int minConstituentPixels = (int)Math.Ceiling(Math.Sqrt(numPoints) * sc);

            // When the points are too few to fill 200 pixels, the render shrinks to about one
            // pixel per point along each side. Tracing 10,000 points: 200 > 100, so width becomes
            // 100 and height becomes ceil(100 / 1) = 100. With 90,000 points, 200 does not exceed
            // 300, and the render stays 200 by 200.
            if (targetRenderWidth > minConstituentPixels || targetRenderHeight > minConstituentPixels)
            {
                targetRenderWidth = minConstituentPixels;
                targetRenderHeight = (int)Math.Ceiling(targetRenderWidth / ((double)targetRenderSize / targetRenderSize));
            }

            try
            {
                // The assignment inside the condition stores the native result in success, and
                // only a successful render is resized. The resize writes back to the same path, so
                // its result becomes the final return value.
                if (success = CC_GenerateThumbnail(ifsNames, trNames, ifsNames.Length, outputImage, targetRenderWidth, targetRenderHeight))
                {
                    success = resizeImage(outputImage, outputImage, System.Drawing.Imaging.ImageFormat.Jpeg, 100, 100, 10);
                }
            }

            catch (OutOfMemoryException)
            {
                return Report.Error(Errors.OutOfMemory);
            }
            catch (Exception ex)
            {
                return Report.Error(Errors.Exception, ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Native erosion over the sequential image struct. Both structs are passed by reference,
        /// and Erode passes the same struct as input and output.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool CC_ErodeImage(ref LORBELIXImage inputImage, ref LORBELIXImage outputImage, int filterSize);

        /// <summary>
        /// Sequential layout makes the fields line up in declaration order for the native side.
        /// BitmapToLORBELIXImage fills it: Bpp holds bits per pixel from GetPixelFormatSize, Stride
        /// holds the absolute byte length of one row, and Data points to an unmanaged block of
        /// Stride * Height bytes from AllocHGlobal, which FreeLORBELIXImage releases.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LORBELIXImage
        {
            public Int32 Width;
            public Int32 Height;
            public Int32 Bpp;
            public Int32 Stride;
            public IntPtr Data;
        }

        /// <summary>
        /// Loads an image file, scales it with resizeImageInMemory and saves it in outputFormat.
        /// generateThumbnail passes the same path for input and output. Any exception, or a null
        /// result from the resize, yields false.
        /// </summary>
        public static bool resizeImage(string inputImage, string ouputImage, ImageFormat outputFormat, int width, int height, int borderSize)
        {           
            try
            {
                Bitmap bmpOriginal = Utility.loadImage(inputImage);

                Bitmap bmpResized = resizeImageInMemory(bmpOriginal, width, height, borderSize);
                if (bmpResized == null)
                {
                    return false;
                }
                bmpResized.Save(ouputImage, outputFormat);
                bmpOriginal.Dispose();
                bmpResized.Dispose();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws bmpOriginal stretched into a new width by height bitmap, leaving a black frame
        /// borderSize pixels wide on every side. The aspect ratio is not kept: at 100 by 100 with
        /// borderSize 10, the source fills the 80 by 80 square starting at (10,10), whatever its
        /// shape. Returns null when drawing throws, and the caller owns the returned bitmap.
        /// </summary>
        public static Bitmap resizeImageInMemory(Bitmap bmpOriginal, int width, int height, int borderSize)
        {
            // The two-argument Bitmap constructor gives 32bpp ARGB, which passes blendColour's
            // 32-bit check when blendColour works on an upscaled copy.
            Bitmap bmpResized = new Bitmap(width, height);
            try
            {
                using (Graphics gRender = Graphics.FromImage(bmpResized))
                {
                    gRender.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gRender.SmoothingMode = SmoothingMode.HighQuality;
                    gRender.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    gRender.CompositingQuality = CompositingQuality.HighQuality;

                    // This black fill is what stays visible as the border, because DrawImage
                    // covers only the inset rectangle.
                    gRender.FillRectangle(new SolidBrush(Color.Black), 0, 0, bmpResized.Size.Width, bmpResized.Size.Height);
                    gRender.DrawImage(bmpOriginal, borderSize, borderSize, bmpResized.Size.Width - 2 * borderSize, bmpResized.Size.Height - 2 * borderSize);
                }
            }
            catch
            {
                return null;
            }
            return bmpResized;
        }

        /// <summary>
        /// Converts source bitmap to one greyscale color
        /// </summary>
        /// <param name="bmpOriginal">Source bitmap</param>
        /// <param name="colour">Colour to blend (hue and saturation only)</param>
        /// <returns>Colourized bitmap</returns>
        public static Bitmap blendColour(Bitmap bmpOriginal, Color colour)
        {
            // Zero weight and no antialiasing: every pixel keeps its own lightness and takes the
            // colour's hue and saturation.
            return blendColour(bmpOriginal, colour, 0.0f, 0.0f, false);
        }

        /// <summary>
        /// Converts source bitmap to one greyscale color
        /// </summary>
        /// <param name="bmpOriginal">Source bitmap</param>
        /// <param name="colour">Colour to blend (hue and saturation only)</param>
        /// <returns>Colourized bitmap</returns>
        [ProfileOnly]
        public static Bitmap blendColour(Bitmap bmpOriginal, Color colour, float weight, float minBrightnessForWeighting, bool antialias)
        {
            // Each pixel keeps its HSL lightness, and its hue and saturation are replaced by those
            // of colour. With a positive weight, pixels brighter than minBrightnessForWeighting
            // have their lightness pulled toward the colour's own lightness. With antialias set,
            // the work is done on a copy at twice the size and then scaled back down; otherwise it
            // is done on a same-size copy. bmpOriginal is not modified, and null comes back when
            // the working copy is not 32 bits per pixel or the upscale fails.
            Bitmap bmpWorking;
            if (antialias)
            {
                bmpWorking = resizeImageInMemory(bmpOriginal, bmpOriginal.Width * 2, bmpOriginal.Height * 2, 0);
                if (bmpWorking == null)
                    return null;
            }
            else
            {
                bmpWorking = new Bitmap(bmpOriginal);
            }

            int bitDepth = Image.GetPixelFormatSize(bmpWorking.PixelFormat);

            // The loop below steps four bytes at a time and reads B, G and R at offsets 0 to 2, so
            // only 32-bit layouts are handled. The alpha byte at offset 3 is left as it is.
            if (bitDepth != 32) // Must be in RGBA format
                return null;

            int width = bmpWorking.Width;
            int height = bmpWorking.Height;

            BitmapData bitmapData = bmpWorking.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bmpWorking.PixelFormat);

            try
            {
                // With 32-bit pixels each row is exactly width * 4 bytes, which is already a
                // multiple of four, so the buffer holds pixels only and no row padding.
                int byteCount = Math.Abs(bitmapData.Stride) * bmpWorking.Height;
                byte[] rgbValues = new byte[byteCount];
                IntPtr ptr = bitmapData.Scan0;
                Marshal.Copy(ptr, rgbValues, 0, byteCount);

                float colourHue = colour.GetHue();
                float colourSaturation = colour.GetSaturation();

                for (int counter = 0; counter < rgbValues.Length; counter += bitDepth / 8)
                {
                    // Color.FromArgb takes R, G, B, so the bytes are passed in the reverse of
                    // their B, G, R memory order. GetBrightness gives the HSL lightness in [0,1].
                    Color pixelColour = Color.FromArgb(rgbValues[counter + 2], rgbValues[counter + 1], rgbValues[counter]);
                    float pixelLightness = pixelColour.GetBrightness();

                    // Example: lightness 0.6, weight 0.25 and a colour of lightness 0.2 give 0.6 *
                    // 0.75 + 0.2 * 0.25 = 0.5. Pixels at or below the threshold keep their own
                    // lightness.
                    if (weight > 0 && pixelLightness > minBrightnessForWeighting)
                    {
                        pixelLightness = pixelColour.GetBrightness() * (1 - weight) + colour.GetBrightness() * weight;
                    }

                    // colourHue comes from Color.GetHue, so it lies in [0,360), the range that
                    // colourFromHSL's sector tests cover.
                    Color convertedColour = colourFromHSL(colourHue, colourSaturation, pixelLightness);

                    rgbValues[counter] = convertedColour.B;
                    rgbValues[counter + 1] = convertedColour.G;
                    rgbValues[counter + 2] = convertedColour.R;
                }

                // Copy the RGB values back to the bitmap
                Marshal.Copy(rgbValues, 0, ptr, byteCount);
            }
            finally
            {
                // Unlock the bits.
                bmpWorking.UnlockBits(bitmapData);
            }

            // Scales the processed double-size copy back to the source dimensions. The
            // intermediate copy is disposed, and the downscaled bitmap is returned, or null if
            // that resize failed.
            if (antialias)
            {
                Bitmap bmpFinal = resizeImageInMemory(bmpWorking, bmpOriginal.Width, bmpOriginal.Height, 0);
                bmpWorking.Dispose();
                return bmpFinal;
            }
            else
            {
                return bmpWorking;
            }
        }

        /// <summary>
        /// Generates a .NET standard color from HSL (Hue, Saturation, Lightness)
        /// </summary>
        /// <param name="hue">Hue in the range of [0;360)</param>
        /// <param name="saturation">Saturation in the range [0;1]</param>
        /// <param name="lightness">Lightness in the range [0;1]</param>
        /// <returns></returns>
        public static Color colourFromHSL(float hue, float saturation, float lightness)
        {
            // Zero saturation goes straight to grey. For example, lightness 0.5 gives
            // Math.Round(127.5), which the default banker's rounding turns into 128.
            if (saturation == 0)
            {
                // if saturation is 0 the color must have no hue; shade of gray
                Byte gray = (Byte)Math.Round(lightness * 255.0f);
                return Color.FromArgb(gray, gray, gray);
            }
            // Standard HSL to RGB conversion. C is the chroma, H is the hue counted in 60-degree
            // sectors, X is the second-largest component within the sector, and m is the amount
            // added to all three channels to reach the requested lightness.
            float r = 0.0f, g = 0.0f, b = 0.0f;
            float C = (1.0f - Math.Abs(2 * lightness - 1)) * saturation;
            float m = lightness - 0.5f * C;
            float H = hue / 60.0f;
            float X = C * (1.0f - Math.Abs((H % 2.0f) - 1.0f));
            // Worked example: hue 120, saturation 1, lightness 0.5 give C = 1, m = 0, H = 2 and X
            // = 1 * (1 - |0 - 1|) = 0. The third branch then sets g = 1 and b = 0, and the result
            // is (0, 255, 0). A hue outside [0,360) matches no sector, so r, g and b stay zero and
            // the colour is the grey level m.
            if (H >= 0 && H < 1)
            {
                r = C; g = X;
            }
            else if (H >= 1 && H < 2)
            {
                r = X; g = C;
            }
            else if (H >= 2 && H < 3)
            {
                g = C; b = X;
            }
            else if (H >= 3 && H < 4)
            {
                g = X; b = C;
            }
            else if (H >= 4 && H < 5)
            {
                r = X; b = C;
            }
            else if (H >= 5 && H < 6)
            {
                r = C; b = X;
            }
            byte red = (byte)Math.Round((r + m) * 255.0f);
            byte green = (byte)Math.Round((g + m) * 255.0f);
            byte blue = (byte)Math.Round((b + m) * 255.0f);
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Byte offset of pixel (x, y) in a locked buffer: whole rows of stride bytes plus x
        /// pixels. Example: x = 3, y = 2, stride 12 and 3 bytes per pixel give 24 + 9 = 33. Callers
        /// in this class pass the absolute stride when they index managed copies.
        /// </summary>
        internal static int GetByteIndex(int x, int y, int stride, int bytesPerItem)
        {
            return y * stride + x * bytesPerItem;
        }

        /// <summary>
        /// Converts logical image pixel index to the actual byte index in bitmap data
        /// </summary>
        /// <param name="logicalIndex">Logical index as it is in image as array</param>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        /// <param name="stride">Bitmap.Stride</param>
        /// <param name="bytesPerItem">Pixel size</param>
        /// <returns></returns>
        internal static int GetByteIndexFromLogical(int logicalIndex, int width, int height, int stride, int bytesPerItem)
        {
            // Splits a row-major pixel index into row and column, then turns it into a byte offset
            // that allows for row padding. Example: index 7 in an image 5 pixels wide is row 1,
            // column 2.
            int y = logicalIndex / width;
            int x = logicalIndex - y * width;
            return GetByteIndex(x, y, stride, bytesPerItem);
        }

        /// <summary>
        /// Returns a linear index of a two-dimensional point.
        /// </summary>
        /// <param name="x">X coordinate of the point.</param>
        /// <param name="y">Y coordinate of the point.</param>
        /// <param name="width">Row size.</param>
        /// <returns>Linear index of the point.</returns>
        private static int GetIndex(int x, int y, int width)
        {
            // Row-major index with no padding, the same layout ImageHDR uses for its accumulator
            // arrays.
            return y * width + x;
        }

        /// <summary>
        /// Cuts out a centred rectangle whose sides are the given percentages of the bitmap's
        /// sides, rounded down by integer division. Example: 640 by 480 at 50 and 50 percent gives
        /// 320 by 240 starting at (160, 120). A percentage small enough to give a zero side returns
        /// null before any crop is tried.
        /// </summary>
        public static Bitmap CropImageCenter(Bitmap bmp, int xPercent, int yPercent)
        {
            int cropSizeX = bmp.Width * xPercent / 100;
            int cropSizeY = bmp.Height * yPercent / 100;

            int cropX = bmp.Width / 2 - cropSizeX / 2;
            int cropY = bmp.Height / 2 - cropSizeY / 2;

            if (cropSizeX <= 0 || cropSizeY <= 0)
                return null;

            Rectangle cropRect = new Rectangle(cropX, cropY, cropSizeX, cropSizeY);
            return ImageProcessing.CropImage(bmp, cropRect);
        }

        /// <summary>
        /// Copies the pixels inside rectangle into a new bitmap of the same pixel format. Locking
        /// only the rectangle makes Scan0 point at its top-left pixel, while Stride stays the full
        /// source row length. Each destination row is therefore one copy of width * bytesPerPixel
        /// bytes, taken one source stride further on. LockBits throws unless the rectangle lies
        /// inside the bitmap.
        /// </summary>
        public static Bitmap CropImage(Bitmap sourceImage, Rectangle rectangle)
        {
            BitmapData sourceData = sourceImage.LockBits(rectangle, ImageLockMode.ReadOnly, sourceImage.PixelFormat);

            Bitmap croppedImage = new Bitmap(rectangle.Width, rectangle.Height, sourceImage.PixelFormat);

            int bytesPerPixel = Image.GetPixelFormatSize(sourceImage.PixelFormat) / 8;

            // Formats of one byte per pixel or less are the indexed ones here, so the palette is
            // copied to keep the indices showing the same colours.
            if (bytesPerPixel <= 1)
                croppedImage.Palette = sourceImage.Palette;

            // create cropped image data
            BitmapData croppedData = croppedImage.LockBits(new Rectangle(0, 0, rectangle.Width, rectangle.Height), ImageLockMode.WriteOnly, sourceImage.PixelFormat);

            int srcStride = sourceData.Stride;
            // Rows are copied by pixel width, not by stride, so any padding at the end of a
            // destination row is not written.
            int dstWidth = croppedData.Width * bytesPerPixel;

            int height = croppedData.Height;

            for (int i = 0; i < height; i++)
            {
                // Each pointer advances by its own stride, because the source stride belongs to
                // the full-size bitmap and the destination stride to the smaller one.
                IntPtr dst = croppedData.Scan0 + i * croppedData.Stride;
                IntPtr src = sourceData.Scan0 + i * srcStride;

                Utility.CopyMemory(dst, src, dstWidth);
            }

            sourceImage.UnlockBits(sourceData);
            croppedImage.UnlockBits(croppedData);

            return croppedImage;
        }

        /// <summary>
        /// Older crop: returns null unless the area lies inside the bitmap. It copies the whole
        /// source into a managed array, gathers each cropped pixel byte by byte into a second
        /// array, then writes that array back. Rows run in sequence while the columns of a row run
        /// in parallel, and each column writes only its own bytes, so the parallel writes never
        /// overlap.
        /// </summary>
        [ProfileOnly]
        public static Bitmap CropImageOld(Bitmap bmp, Rectangle cropArea)
        {
            if (cropArea.X < 0 || cropArea.Right > bmp.Width || cropArea.Y < 0 || cropArea.Bottom > bmp.Height)
            {
                return null;
            }
            int bitDepth = Image.GetPixelFormatSize(bmp.PixelFormat);
            int bytesPerPixel = bitDepth / 8;

            Bitmap bmpCropped = new Bitmap(cropArea.Width, cropArea.Height, bmp.PixelFormat);
            try
            {
                // The palette assignment is tried for every format, and the catch lets formats
                // without a palette carry on to the copy.
                bmpCropped.Palette = bmp.Palette;
            }
            catch
            {
                // if working in 24/32-bit, there is no palette
            }

            BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            BitmapData croppedData = bmpCropped.LockBits(new Rectangle(0, 0, bmpCropped.Width, bmpCropped.Height), ImageLockMode.WriteOnly, bmpCropped.PixelFormat);

            try
            {
                int stride = Math.Abs(bitmapData.Stride), strideCropped = Math.Abs(croppedData.Stride);

                // the size in bytes of the image being copied
                int numBytes = stride * bmp.Height;
                int numBytesCropped = strideCropped * bmpCropped.Height;

                byte[] rgbValues = new byte[numBytes];
                byte[] rgbValuesCropped = new byte[numBytesCropped];

                IntPtr ptr = bitmapData.Scan0;
                IntPtr ptrCropped = croppedData.Scan0;

                // Copy the RGB values into the array
                Marshal.Copy(ptr, rgbValues, 0, numBytes);

                int width = bmpCropped.Width, height = bmpCropped.Height;

                for (int y = 0; y < height; y++)
                {
                    Parallel.For(0, width, x =>
                      {
                          // The source offset is shifted by the crop origin and uses the full
                          // source stride. The destination offset uses the cropped bitmap's own
                          // stride.
                          int counter = GetByteIndex(x + cropArea.X, y + cropArea.Y, stride, bytesPerPixel);
                          int counterCropped = GetByteIndex(x, y, strideCropped, bytesPerPixel);

                          for (int i = 0; i < bytesPerPixel; i++)
                          {
                              rgbValuesCropped[counterCropped + i] = rgbValues[counter + i];
                          }
                      });
                }

                Marshal.Copy(rgbValuesCropped, 0, ptrCropped, numBytesCropped);
            }
            finally
            {
                bmp.UnlockBits(bitmapData);
                bmpCropped.UnlockBits(croppedData);
            }

            return bmpCropped;
        }

        /// <summary>
        /// True only for a non-empty palette in which every entry has equal red, green and blue. A
        /// bitmap with an empty palette counts as not greyscale, even if its pixels look grey.
        /// Example: entries (0,0,0) and (255,255,255) pass, while a single entry of (10,10,11)
        /// fails.
        /// </summary>
        public static bool IsGreyscale(Bitmap bmp)
        {
            if (bmp.Palette == null || bmp.Palette.Entries.Length == 0)
                return false;

            foreach (Color entry in bmp.Palette.Entries)
            {
                if (entry.R != entry.G || entry.G != entry.B)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Counts the first byte of each pixel, so for 8-bit indexed data the histogram is over
        /// palette indices. The 256 bins cover every possible byte value. Only width pixels per row
        /// are visited, so stride padding is never counted.
        /// </summary>
        public static int[] GetHistogramFromByteArray(byte[] byteArray, int width, int height, int stride, int bytesPerPixel)
        {
            int[] histogram = new int[256];

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int index = GetByteIndex(x, y, stride, bytesPerPixel);
                    histogram[byteArray[index]]++;
                }
            }

            return histogram;
        }
        
        /// <summary>
        /// Returns image raw color histogram
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static int[] GetHistogram(Bitmap bmp)
        {
            // Any bitmap without an all-grey palette is first converted to a new 8-bit greyscale
            // bitmap, so the counted byte is its grey level. A bitmap with a greyscale palette is
            // counted as it stands.
            if(!IsGreyscale(bmp))
            {
                bmp = ConvertToGrayScale(bmp);
            }

            int bitDepth = Image.GetPixelFormatSize(bmp.PixelFormat);
            int bytesPerPixel = bitDepth / 8;
            
            BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            try
            {
                int stride = Math.Abs(bitmapData.Stride);
                int numBytes = stride * bmp.Height;

                byte[] byteArray = new byte[numBytes];

                IntPtr ptr = bitmapData.Scan0;

                Marshal.Copy(ptr, byteArray, 0, numBytes);

                return GetHistogramFromByteArray(byteArray, bmp.Width, bmp.Height, stride, bytesPerPixel);
            }
            finally
            {
                bmp.UnlockBits(bitmapData);
            }
        }

        /// <summary>
        /// Creates an indexed bitmap whose palette spreads grey evenly over the available entries;
        /// non-indexed formats return null. Entry i gets round(i * 256 / count). With 256 entries
        /// that is i itself, with 16 entries entry 15 is 240, and with 2 entries the greys are 0
        /// and 128.
        /// </summary>
        public static Bitmap InitGreyscaleImage(int width, int height, PixelFormat format)
        {
            if (!HasIndexedPalette(format))
                return null;

            Bitmap bmp = new Bitmap(width, height, format);

            ColorPalette pal = bmp.Palette;
            double colorMult = 256.0 / pal.Entries.Length;

            for (int i = 0; i < pal.Entries.Length; i++)
            {
                pal.Entries[i] = Color.FromArgb(255, (int)Math.Round(i * colorMult), (int)Math.Round(i * colorMult), (int)Math.Round(i * colorMult));
            }

            // Bitmap.Palette returns a copy, so the edited palette only takes effect once it is
            // assigned back.
            bmp.Palette = pal;

            return bmp;
        }

        /// <summary>
        /// Converts color to grayscale in 8bppIndexed format
        /// </summary>
        /// <param name="bmp"></param>
        public static unsafe Bitmap ConvertToGrayScale(Bitmap bmp)
        {
            // Produces a new 8bpp indexed bitmap with an identity grey palette, so each pixel byte
            // is its grey level. One-byte formats are cloned as they are, and 3-byte pixels take a
            // weighted sum of B, G and R. Other sizes are read as 4-byte pixels, with the fourth
            // byte scaling the result. Example: pure red (B 0, G 0, R 255) gives 0.299 * 255 =
            // 76.2, stored as 76 because the cast truncates; with alpha 128 it becomes 38.
            int width = bmp.Width;
            int height = bmp.Height;

            var format = bmp.PixelFormat;
            int bpp = Image.GetPixelFormatSize(format) / 8;

            if (bpp == 1)
                return CloneBitmap(bmp);

            Bitmap newbmp = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            var palette = newbmp.Palette;

            // greyscale palette
            for (int i = 0; i < 256; i++)
            {
                palette.Entries[i] = Color.FromArgb(255, i, i, i);
            }

            newbmp.Palette = palette;

            var bmpData = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, format);
            var newBmpData = newbmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);

            // Raw pointers need the unsafe context. Each row starts at Scan0 plus the row index
            // times the stride, and the pixel width, not the stride, bounds the inner loop, so
            // padding bytes are neither read nor written.
            byte* src = (byte*)bmpData.Scan0.ToPointer();
            byte* dst = (byte*)newBmpData.Scan0.ToPointer();

            int bmpstride = bmpData.Stride;
            int newbmpstride = newBmpData.Stride;

            if (bpp == 3)   // RGB format
            {
                for (int i = 0; i < height; i++)
                {
                    int srcIndex = 0;
                    for (int j = 0; j < width; j++, srcIndex += 3)
                    {
                        // Luma weights 0.299/0.587/0.114 are applied to R,G,B. In GDI+ memory
                        // order is B,G,R, so the red weight goes to byte 2.
                        dst[i * newbmpstride + j] = (byte)(0.114f * src[i * bmpstride + srcIndex] + 0.587f * src[i * bmpstride + srcIndex + 1] + 0.299f * src[i * bmpstride + srcIndex + 2]);
                    }
                }
            }
            else // RGBA format
            {
                for (int i = 0; i < height; i++)
                {
                    int srcIndex = 0;
                    for (int j = 0; j < width; j++, srcIndex += 4)
                    {
                        // In the 4-byte branch, byte 3 is treated as alpha and scales the result,
                        // and bytes 0 to 2 (B,G,R) take the luma weights.
                        dst[i * newbmpstride + j] = (byte)((src[i * bmpstride + srcIndex + 3] / 255f) * (0.114f * src[i * bmpstride + srcIndex] + 0.587f * src[i * bmpstride + srcIndex + 1] + 0.299f * src[i * bmpstride + srcIndex + 2]));
                    }
                }
            }

            bmp.UnlockBits(bmpData);
            newbmp.UnlockBits(newBmpData);

            return newbmp;
        }

        /// <summary>
        /// Makes a separate bitmap with the same size and pixel format by block-copying the locked
        /// bytes, and returns null for a null source. The copy length is |stride| * height of the
        /// source; both bitmaps share width and format, so their rows are laid out alike.
        /// </summary>
        public static Bitmap CloneBitmap(Bitmap source)
        {
            if (source == null)
                return null;

            Bitmap clone = new Bitmap(source.Width, source.Height, source.PixelFormat);

            int bytesPerPixel = Image.GetPixelFormatSize(source.PixelFormat) / 8;

            BitmapData srcData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height),
                ImageLockMode.ReadOnly, source.PixelFormat);
            BitmapData cloneData = clone.LockBits(new Rectangle(0, 0, clone.Width, clone.Height), ImageLockMode.ReadWrite, clone.PixelFormat);

            int byteCount = Math.Abs(srcData.Stride) * srcData.Height;


            Utility.CopyMemory(cloneData.Scan0, srcData.Scan0, byteCount);

            clone.UnlockBits(cloneData);
            source.UnlockBits(srcData);

            // copy palette if it exists
            if (clone.PixelFormat == PixelFormat.Format8bppIndexed
                || clone.PixelFormat == PixelFormat.Format4bppIndexed
                || clone.PixelFormat == PixelFormat.Format1bppIndexed
                || clone.PixelFormat == PixelFormat.Indexed)
            {
                clone.Palette = source.Palette;
            }

            return clone;
        }

        /// <summary>
        /// Recognises the indexed pixel formats, whose bitmaps carry a palette. InitGreyscaleImage
        /// refuses every other format.
        /// </summary>
        public static bool HasIndexedPalette(PixelFormat format)
        {
            switch (format)
            {
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                case PixelFormat.Indexed:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Per-pixel absolute difference of two 8bpp indexed bitmaps of equal size. It returns null
        /// for a null input, a size mismatch or any other format. The result starts as a Clone of
        /// bmp1, taking its size, format and palette, and every pixel is then overwritten. The
        /// values are palette indices, so they read as grey levels only with a grey palette.
        /// Example: 30 and 200 give 170.
        /// </summary>
        public static Bitmap Difference(Bitmap bmp1, Bitmap bmp2)
        {
            if (bmp1 == null || bmp2 == null)
                return null;

            if (bmp1.Size != bmp2.Size)
            {
                return null;
            }

            if (bmp1.PixelFormat != PixelFormat.Format8bppIndexed ||
                bmp2.PixelFormat != PixelFormat.Format8bppIndexed)
                return null;

            Bitmap bmpResult = (Bitmap)bmp1.Clone();

            int width = bmpResult.Width;
            int height = bmpResult.Height;

            var bmp1Accessor = new BitmapAccessor8bpp(bmp1, ImageLockMode.ReadOnly);
            var bmp2Accessor = new BitmapAccessor8bpp(bmp2, ImageLockMode.ReadOnly);
            var bmpResultAccessor = new BitmapAccessor8bpp(bmpResult, ImageLockMode.WriteOnly);

            // Rows run in sequence and the columns of each row in parallel. Every iteration
            // touches only its own (x, y), so writes into the result never collide.
            for (int y = 0; y < height; y++)
            {
                Parallel.For(0, width, x =>
                {
                    byte val1 = bmp1Accessor.GetPixel(x, y);
                    byte val2 = bmp2Accessor.GetPixel(x, y);
                    // Subtracting the smaller value from the larger keeps the byte result
                    // non-negative, with no wrap-around.
                    byte resultVal = val2 > val1 ? (byte)(val2 - val1) : (byte)(val1 - val2);

                    bmpResultAccessor.SetPixel(x, y, resultVal);
                });
            }

            bmp1Accessor.Dispose();
            bmp2Accessor.Dispose();
            bmpResultAccessor.Dispose();

            return bmpResult;
        }


        /// <summary>
        /// Same checks and cloning as Difference. Each result pixel is the sum capped at 255, so
        /// 200 and 100 give 255 rather than wrapping to 44.
        /// </summary>
        public static Bitmap Sum(Bitmap bmp1, Bitmap bmp2)
        {
            if (bmp1 == null || bmp2 == null)
                return null;

            if (bmp1.Size != bmp2.Size)
            {
                return null;
            }

            if (bmp1.PixelFormat != PixelFormat.Format8bppIndexed ||
                bmp2.PixelFormat != PixelFormat.Format8bppIndexed)
                return null;

            Bitmap bmpResult = (Bitmap)bmp1.Clone();

            int width = bmpResult.Width;
            int height = bmpResult.Height;

            var bmp1Accessor = new BitmapAccessor8bpp(bmp1, ImageLockMode.ReadOnly);
            var bmp2Accessor = new BitmapAccessor8bpp(bmp2, ImageLockMode.ReadOnly);
            var bmpResultAccessor = new BitmapAccessor8bpp(bmpResult, ImageLockMode.WriteOnly);

            for (int y = 0; y < height; y++)
            {
                Parallel.For(0, width, x =>
                {
                    byte val1 = bmp1Accessor.GetPixel(x, y);
                    byte val2 = bmp2Accessor.GetPixel(x, y);
                    // The sum is formed as an int, so it can go past 255 before Math.Min caps it.
                    byte resultVal = (byte)Math.Min(255, val1 + val2);

                    bmpResultAccessor.SetPixel(x, y, resultVal);
                });
            }

            bmp1Accessor.Dispose();
            bmp2Accessor.Dispose();
            bmpResultAccessor.Dispose();

            return bmpResult;
        }

        /// <summary>
        /// Same checks and cloning as Difference; keeps the darker of the two values at each pixel.
        /// </summary>
        public static Bitmap Min(Bitmap bmp1, Bitmap bmp2)
        {
            if (bmp1 == null || bmp2 == null)
                return null;

            if (bmp1.Size != bmp2.Size)
            {
                return null;
            }

            if (bmp1.PixelFormat != PixelFormat.Format8bppIndexed ||
                bmp2.PixelFormat != PixelFormat.Format8bppIndexed)
                return null;

            Bitmap bmpResult = (Bitmap)bmp1.Clone();

            int width = bmpResult.Width;
            int height = bmpResult.Height;

            var bmp1Accessor = new BitmapAccessor8bpp(bmp1, ImageLockMode.ReadOnly);
            var bmp2Accessor = new BitmapAccessor8bpp(bmp2, ImageLockMode.ReadOnly);
            var bmpResultAccessor = new BitmapAccessor8bpp(bmpResult, ImageLockMode.WriteOnly);

            for (int y = 0; y < height; y++)
            {
                Parallel.For(0, width, x =>
                {
                    byte val1 = bmp1Accessor.GetPixel(x, y);
                    byte val2 = bmp2Accessor.GetPixel(x, y);
                    byte resultVal = Math.Min(val1, val2);

                    bmpResultAccessor.SetPixel(x, y, resultVal);
                });
            }

            bmp1Accessor.Dispose();
            bmp2Accessor.Dispose();
            bmpResultAccessor.Dispose();

            return bmpResult;
        }

        /// <summary>
        /// Same checks and cloning as Difference; keeps the brighter of the two values at each
        /// pixel.
        /// </summary>
        public static Bitmap Max(Bitmap bmp1, Bitmap bmp2)
        {
            if (bmp1 == null || bmp2 == null)
                return null;

            if (bmp1.Size != bmp2.Size)
            {
                return null;
            }

            if (bmp1.PixelFormat != PixelFormat.Format8bppIndexed ||
                bmp2.PixelFormat != PixelFormat.Format8bppIndexed)
                return null;

            Bitmap bmpResult = (Bitmap)bmp1.Clone();

            int width = bmpResult.Width;
            int height = bmpResult.Height;

            var bmp1Accessor = new BitmapAccessor8bpp(bmp1, ImageLockMode.ReadOnly);
            var bmp2Accessor = new BitmapAccessor8bpp(bmp2, ImageLockMode.ReadOnly);
            var bmpResultAccessor = new BitmapAccessor8bpp(bmpResult, ImageLockMode.WriteOnly);

            for (int y = 0; y < height; y++)
            {
                Parallel.For(0, width, x =>
                {
                    byte val1 = bmp1Accessor.GetPixel(x, y);
                    byte val2 = bmp2Accessor.GetPixel(x, y);
                    byte resultVal = Math.Max(val1, val2);

                    bmpResultAccessor.SetPixel(x, y, resultVal);
                });
            }

            bmp1Accessor.Dispose();
            bmp2Accessor.Dispose();
            bmpResultAccessor.Dispose();

            return bmpResult;
        }

        /// <summary>
        /// Same checks and cloning as Difference. Each result pixel is the mean rounded down by
        /// integer division, so 3 and 4 give 3.
        /// </summary>
        public static Bitmap Average(Bitmap bmp1, Bitmap bmp2)
        {
            if (bmp1 == null || bmp2 == null)
                return null;

            if (bmp1.Size != bmp2.Size)
            {
                return null;
            }

            if (bmp1.PixelFormat != PixelFormat.Format8bppIndexed ||
                bmp2.PixelFormat != PixelFormat.Format8bppIndexed)
                return null;

            Bitmap bmpResult = (Bitmap)bmp1.Clone();

            int width = bmpResult.Width;
            int height = bmpResult.Height;

            var bmp1Accessor = new BitmapAccessor8bpp(bmp1, ImageLockMode.ReadOnly);
            var bmp2Accessor = new BitmapAccessor8bpp(bmp2, ImageLockMode.ReadOnly);
            var bmpResultAccessor = new BitmapAccessor8bpp(bmpResult, ImageLockMode.WriteOnly);

            for (int y = 0; y < height; y++)
            {
                Parallel.For(0, width, x =>
                {
                    byte val1 = bmp1Accessor.GetPixel(x, y);
                    byte val2 = bmp2Accessor.GetPixel(x, y);
                    byte resultVal = (byte)((val1 + val2) / 2);

                    bmpResultAccessor.SetPixel(x, y, resultVal);
                });
            }

            bmp1Accessor.Dispose();
            bmp2Accessor.Dispose();
            bmpResultAccessor.Dispose();

            return bmpResult;
        }

        /// <summary>
        /// Stretches an 8bpp indexed bitmap so its brightest pixel maps to 255, through a
        /// logarithmic curve that lifts dark values. It returns null for a null input or any other
        /// format. The result is a Clone of bmp, so it keeps the same palette.
        /// </summary>
        public static Bitmap Normalize(Bitmap bmp)
        {
            if (bmp == null)
                return null;

            if (bmp.PixelFormat != PixelFormat.Format8bppIndexed)
                return null;

            Bitmap bmpResult = (Bitmap)bmp.Clone();

            var bmpAccessor = new BitmapAccessor8bpp(bmp, ImageLockMode.ReadOnly);
            var bmpResultAccessor = new BitmapAccessor8bpp(bmpResult, ImageLockMode.WriteOnly);

            // Starting at 1 rather than 0 keeps the multiplier finite. An all-zero image gives
            // mult 255, and every pixel stays 0.
            byte maxVal = 1;

            int width = bmpResult.Width;
            int height = bmpResult.Height;

            // The search for the maximum runs serially, because every pixel updates the shared
            // maxVal.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    byte val = bmpAccessor.GetPixel(x, y);
                    if (val > maxVal)
                        maxVal = val;
                }
            }

            // Example: a maximum of 50 gives mult 5.1. A pixel of 25 becomes 0.5 of full scale;
            // log10(0.5 * 9 + 1) = 0.740, and times 255 that is 188.8, truncated to 188.
            double mult = 255.0 / maxVal;

            for (int y = 0; y < height; y++)
            {
                Parallel.For(0, width, x =>
                  {
                      byte val = bmpAccessor.GetPixel(x, y);
                      // The value is scaled so the maximum becomes 255, then the log curve maps 0
                      // to 0 and 255 to 255. Example: 127 of 255 gives about 189.
                      byte resultVal = (byte)(Math.Log10(val * mult / 255.0 * 9 + 1) * 255);

                      bmpResultAccessor.SetPixel(x, y, resultVal);
                  });
            }

            bmpAccessor.Dispose();
            bmpResultAccessor.Dispose();

            return bmpResult;
        }

        /// <summary>
        /// Releases the unmanaged pixel block and zeroes the pointer. A second call, or a call on a
        /// default struct that was never filled, therefore does nothing.
        /// </summary>
        public static void FreeLORBELIXImage(ref LORBELIXImage lorbelixImg)
        {
            if (lorbelixImg.Data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(lorbelixImg.Data);
                lorbelixImg.Data = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Copies a bitmap's pixels into a newly allocated unmanaged block and records its size and
        /// layout in the struct. Stride is stored as an absolute value, and the block holds Stride
        /// * Height bytes copied straight from Scan0. Returns false if allocation or copying
        /// throws; an exception from LockBits itself is not caught here. Data is overwritten
        /// without being freed, so the struct passed in must not already own a block.
        /// </summary>
        public static bool BitmapToLORBELIXImage(Bitmap bmp, ref LORBELIXImage lorbelixImg)
        {
            lorbelixImg.Width = bmp.Width;
            lorbelixImg.Height = bmp.Height;
            lorbelixImg.Bpp = Image.GetPixelFormatSize(bmp.PixelFormat);

            BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            try
            {
                lorbelixImg.Stride = Math.Abs(bitmapData.Stride);
                int numBytes = lorbelixImg.Stride * bmp.Height;

                // Unmanaged copy must be released with FreeLORBELIXImage; Erode does this in its
                // finally block.
                lorbelixImg.Data = Marshal.AllocHGlobal(numBytes);
                Utility.CopyMemory(lorbelixImg.Data, bitmapData.Scan0, numBytes);
            }
            catch
            {
                return false;
            }
            finally
            {
                bmp.UnlockBits(bitmapData);
            }

            return true;
        }

        /// <summary>
        /// Builds a new 8bpp greyscale bitmap from the struct's bytes. The bitmap's own stride must
        /// match the struct's stride, so that one block copy of Stride * Height bytes puts every
        /// row in place; otherwise false is returned. Any exception also gives false.
        /// </summary>
        public static bool LORBELIXImageToBitmap(ref LORBELIXImage lorbelixImg, out Bitmap bmp)
        {
            bmp = null;
            try
            {
                int numBytes = lorbelixImg.Stride * lorbelixImg.Height;

                bmp = InitGreyscaleImage(lorbelixImg.Width, lorbelixImg.Height, PixelFormat.Format8bppIndexed);

                using (var bmpAccessor = new BitmapAccessor8bpp(bmp, ImageLockMode.WriteOnly))
                {
                    if (Math.Abs(bmpAccessor.BmpData.Stride) != lorbelixImg.Stride)
                        return false;

                    bmpAccessor.AutoCopy = false;
                    Utility.CopyMemory(bmpAccessor.BmpData.Scan0, lorbelixImg.Data, numBytes);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the source to a new 8-bit greyscale bitmap and copies it into unmanaged memory.
        /// It then runs the native erosion on that buffer and reads the result back as a fresh 8bpp
        /// greyscale bitmap. The caller's bitmap is left untouched. On every path, including the
        /// early null returns, the finally block disposes the greyscale copy and frees the
        /// unmanaged block.
        /// </summary>
        public static Bitmap Erode(Bitmap sourceBitmap, int matrixSize)
        {
            // A default struct has a zero Data pointer, so the free in the finally block does
            // nothing if the copy fails before allocation.
            LORBELIXImage lorbelixImg = default(LORBELIXImage);

            Bitmap greyBmp = ConvertToGrayScale(sourceBitmap);
            try
            {
                if (!BitmapToLORBELIXImage(greyBmp, ref lorbelixImg))
                    return null;

                // The same struct is passed as input and output, and the result is read back from
                // its buffer afterwards.
                CC_ErodeImage(ref lorbelixImg, ref lorbelixImg, 1);

                Bitmap bmpResult;
                if (!LORBELIXImageToBitmap(ref lorbelixImg, out bmpResult))
                    return null;

                return bmpResult;
            }
            finally
            {
                greyBmp.Dispose();
                FreeLORBELIXImage(ref lorbelixImg);
            }
        }

        /// <summary>
        /// HDR Image combiner
        /// </summary>
        public class ImageHDR
        {
            /// <summary>
            /// Per-pixel accumulators in row-major order, one entry for each of the Width * Height
            /// pixels. What Pixels holds depends on CombineMode: a running sum, a single kept
            /// reading, or, for ExposureAdd, a reading divided by its exposure. In ExposureAdd
            /// mode, Exposures records the exposure of the kept reading, with zero meaning none
            /// yet. Bleeds holds the ratio computed when a later exposure replaced that reading.
            /// </summary>
            public double[] Pixels;
            public double[] Bleeds;
            public double[] Exposures;
            /// <summary>
            /// Counts the images accepted by AddImage, and goes up only after all of an image's
            /// pixels are processed. AddPixel therefore sees 0 throughout the first image, which
            /// MIN mode relies on. GetImage divides SimpleAdd sums by this count.
            /// </summary>
            public int ImageCount;

            /// <summary>
            /// Mode for combining images
            /// </summary>
            public enum HDRCombineMode
            {
                /// <summary>
                /// Simple image combining - just add pixel values together
                /// </summary>
                SimpleAdd,
                /// <summary>
                /// In this mode every pixel is still simply added together except
                /// that if pixel value is more than 249 (saturated) it will not be added.
                /// </summary>
                LimitedAdd,
                /// <summary>
                /// Each reading from 10 to 254 is divided by its exposure, and the largest such
                /// ratio per pixel is kept; darker readings and saturated 255 readings are ignored.
                /// </summary>
                ExposureAdd,
                /// <summary>
                /// Each pixel keeps its lowest value.
                /// </summary>
                MIN,
                /// <summary>
                /// Each pixel keeps the value of the last image added.
                /// </summary>
                OVERWRITE
            }

            /// <summary>
            /// Mode to use when normalizing resulting output image
            /// </summary>
            public enum HDRNormalizeMode
            {
                /// <summary>
                /// Simply divide max resulting pixel value by 255.
                /// </summary>
                Simple,
                /// <summary>
                /// Compressed logarithmic way to normalize output - nothing will be saturated
                /// </summary>
                Log,
                /// <summary>
                /// The combined 8-bit values as they are (MIN, OVERWRITE and LimitedAdd keep single readings).
                /// </summary>
                AVERAGE,
                /// <summary>
                /// GetImage has a branch only for Log. This mode, like Simple and AVERAGE, passes
                /// the combined value straight to the 0..255 clamp.
                /// </summary>
                BIT_MAP
            }

            /// <summary>
            /// Image width
            /// </summary>
            public readonly int Width;
            /// <summary>
            /// Image height
            /// </summary>
            public readonly int Height;
            /// <summary>
            /// Image combining mode
            /// </summary>
            public readonly HDRCombineMode CombineMode;

            /// <summary>
            /// Holds the reference given to SetMaxImage; the bitmap is stored, not copied.
            /// </summary>
            private Bitmap MaxImage;

            /// <summary>
            /// Initializes image. Image pixel format is 8bppIndexed
            /// </summary>
            /// <param name="width">Image width</param>
            /// <param name="height">Image height</param>
            /// <param name="combineMode">Image combining mode</param>
            public ImageHDR(int width, int height, HDRCombineMode combineMode)
            {
                // Allocates the three accumulators for width * height pixels. The combine mode is
                // fixed for the life of the object.
                Width = width;
                Height = height;
                var size = Width * Height;

                Pixels = new double[size];
                Bleeds = new double[size];
                Exposures = new double[size];

                CombineMode = combineMode;

                for (int i = 0; i < size; i++)
                {
                    Pixels[i] = 0;
                    Bleeds[i] = 0;
                    Exposures[i] = 0;
                }
            }

            /// <summary>
            /// Stores a reference to a bitmap of the accumulator's size, or clears it when given
            /// null. A size mismatch returns false and keeps the previous value.
            /// </summary>
            public bool SetMaxImage(Bitmap bmp)
            {
                if(bmp == null)
                {
                    MaxImage = null;
                    return true;
                }

                if (bmp.Width != Width || bmp.Height != Height)
                    return false;

                MaxImage = bmp;

                return true;
            }

            /// <summary>
            /// Adds image to resulting image accumulator.
            /// </summary>
            /// <param name="bmp">Image to be added with same width and height 
            /// as all previous images in this object.</param>
            /// <returns>False if image mismatch</returns>
            public bool AddImage(Bitmap bmp)
            {
                // Exposure 1 leaves ExposureAdd readings unscaled.
                return AddImage(bmp, 1);
            }

            /// <summary>
            /// Accepts only 8bpp indexed bitmaps of the accumulator's size and returns false
            /// otherwise. The locked bytes are copied into a managed array, and AddPixel folds each
            /// pixel's byte, a palette index, into the accumulator. Rows run in sequence and
            /// columns in parallel, and each column touches only its own accumulator slot.
            /// </summary>
            public bool AddImage(Bitmap bmp, double exposure)
            {
                if (bmp.PixelFormat != PixelFormat.Format8bppIndexed)
                    return false;

                if (bmp.Width != Width || bmp.Height != Height)
                    return false;

                int bitDepth = Image.GetPixelFormatSize(bmp.PixelFormat);
                int bytesPerPixel = bitDepth / 8;

                BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
                try
                {
                    int stride = Math.Abs(bitmapData.Stride);
                    int numBytes = stride * bmp.Height;

                    byte[] pixelValues = new byte[numBytes];

                    IntPtr ptr = bitmapData.Scan0;

                    // Copy the RGB values into the array
                    Marshal.Copy(ptr, pixelValues, 0, numBytes);

                    for (int y = 0; y < Height; y++)
                    {
                        Parallel.For(0, Width, x =>
                          {
                              int idxBmp = GetByteIndex(x, y, stride, bytesPerPixel);
                              // The accumulator index has no padding, unlike idxBmp, which steps
                              // by stride.
                              int idxAccumulator = y * Width + x;

                              AddPixel(idxAccumulator, pixelValues[idxBmp], exposure);
                          });
                    }
                }
                finally
                {
                    // Unlock the bits.
                    bmp.UnlockBits(bitmapData);
                }

                ImageCount++;

                return true;
            }

            /// <summary>
            /// Uses target exposure 0, which for ExposureAdd selects the min-max rescale.
            /// </summary>
            public Bitmap GetImage(HDRNormalizeMode normalizeMode)
            {
                return GetImage(normalizeMode, 0);
            }

            /// <summary>
            /// Renders the accumulator into a new 8bpp greyscale bitmap, or returns null if no
            /// image was added. SimpleAdd sums are divided by ImageCount. ExposureAdd values are
            /// either multiplied by a positive targetExposure or, with target 0, rescaled so that
            /// the smallest and largest non-zero values span 0 to 255. Other modes use the stored
            /// value. An optional log curve follows, then a clamp to 0..255 and truncation to a
            /// byte.
            /// </summary>
            public Bitmap GetImage(HDRNormalizeMode normalizeMode, double targetExposure)
            {
                if (ImageCount == 0)
                {
                    return null;
                }

                Bitmap bmp = InitGreyscaleImage(Width, Height, PixelFormat.Format8bppIndexed);
                int bitDepth = Image.GetPixelFormatSize(bmp.PixelFormat);
                int bytesPerPixel = bitDepth / 8;

                BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
                try
                {
                    int stride = Math.Abs(bitmapData.Stride);
                    int numBytes = stride * bmp.Height;

                    byte[] pixelValues = new byte[numBytes];

                    IntPtr ptr = bitmapData.Scan0;

                    // Copy the RGB values into the array
                    Marshal.Copy(ptr, pixelValues, 0, numBytes);

                    // These sentinels let the first non-zero value set both bounds. Zero marks a
                    // pixel that never accepted a reading, and such pixels are left out.
                    double expMin = double.MaxValue, expMax = double.MinValue, expDiff = double.MinValue;

                    if (CombineMode == HDRCombineMode.ExposureAdd && targetExposure == 0)
                    {
                        for (int y = 0; y < Height; y++)
                        {
                            for (int x = 0; x < Width; x++)
                            {
                                int idxBmp = GetByteIndex(x, y, stride, bytesPerPixel);
                                int idxAccumulator = y * Width + x;

                                double val = Pixels[idxAccumulator];

                                if (val != 0)
                                {
                                    if (val < expMin) expMin = val;
                                    if (val > expMax) expMax = val;
                                }
                            }
                        }

                        // Example: non-zero values from 20 to 220 give expDiff 200, so a pixel of
                        // 120 maps to (120 - 20) * 255 / 200 = 127.5, stored as 127. An empty
                        // pixel of 0 lands below zero and is clamped to 0. If every non-zero value
                        // is equal, expDiff is 0 and values pass through unscaled.
                        expDiff = expMax - expMin;
                    }

                    for (int y = 0; y < Height; y++)
                    {
                        Parallel.For(0, Width, x =>
                          {
                              int idxBmp = GetByteIndex(x, y, stride, bytesPerPixel);
                              int idxAccumulator = y * Width + x;

                              double val = Pixels[idxAccumulator];

                              if (CombineMode == HDRCombineMode.SimpleAdd)
                                  val = val / (double)ImageCount;
                              else if (CombineMode == HDRCombineMode.ExposureAdd)
                              {
                                  // Multiplying brings the value back to the scale of a reading
                                  // taken at targetExposure: a stored 60 with target 3 gives 180.
                                  if (targetExposure > 0)
                                      val = val * targetExposure;
                                  else if (expDiff != 0)
                                  {
                                      val = (val - expMin) * 255.0 / expDiff;
                                  }
                              }

                              if (normalizeMode == HDRNormalizeMode.Log)
                              {
                                  // Maps 0 to 0 and 255 to 255 while raising mid-tones. Inputs
                                  // above 255 still come out above 255 and are clamped below.
                                  val = Math.Log10(val / 255.0 * 9.0 + 1) * 255;
                              }

                              if (val < 0) val = 0;
                              if (val > 255) val = 255;

                              // The cast truncates, so 127.9 becomes 127.
                              pixelValues[idxBmp] = (byte)val;
                          });
                    }

                    Marshal.Copy(pixelValues, 0, ptr, numBytes);
                }
                finally
                {
                    // Unlock the bits.
                    bmp.UnlockBits(bitmapData);
                }

                return bmp;
            }

            /// <summary>
            /// Folds one reading into accumulator slot idx according to CombineMode. AddImage calls
            /// it in parallel for different slots, and never twice for the same slot within one
            /// image.
            /// </summary>
            private void AddPixel(int idx, byte value, double exposure)
            {
                switch (CombineMode)
                {
                    case HDRCombineMode.LimitedAdd:
                        {
                            // A slot still at 0 takes any reading; after that, only a brighter
                            // reading below 250 replaces it. Example: stored 120 then 200 gives
                            // 200, and a later 252 leaves 200. A first reading of 255 stays, since
                            // no later reading can exceed it.
                            if (Pixels[idx] == 0 || (value > Pixels[idx] && value < 250))
                            {
                                Pixels[idx] = value;
                            }
                        }
                        break;
                    case HDRCombineMode.ExposureAdd:
                        {
                            // Example: a first reading of 100 at exposure 2 stores 50 with
                            // exposure 2. A later 240 at exposure 4 gives 60, which is larger, so
                            // Bleeds becomes (60 / 50) / (4 - 2) = 0.6 and the slot then holds 60
                            // with exposure 4.
                            double expVal = value / exposure;
                            // Readings below 10, and readings of 255, are ignored entirely.
                            if (value >= 10 && value < 255)
                            {
                                if (expVal > Pixels[idx] || Exposures[idx] == 0)
                                {
                                    if (Exposures[idx] != 0)
                                    {
                                        Bleeds[idx] = (expVal / Pixels[idx]) / (exposure - Exposures[idx]);
                                    }
                                    Pixels[idx] = expVal;
                                    Exposures[idx] = exposure;
                                }
                            }
                        }
                        break;
                    case HDRCombineMode.MIN:
                        // ImageCount is still 0 while the first image is added, so its values are
                        // stored unconditionally, zeros included.
                        if (ImageCount == 0 || value < Pixels[idx])
                            Pixels[idx] = value;
                        break;
                    case HDRCombineMode.OVERWRITE:
                        Pixels[idx] = value;
                        break;
                    default:
                        {
                            // SimpleAdd sums the raw readings; GetImage later divides by
                            // ImageCount.
                            Pixels[idx] += value;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Class to accumulate images from scan and verify that enough information from each scan has been captured
        /// </summary>
        public class ScanHDRManager
        {
            /// <summary>
            /// One combined bitmap per image position in a scan, all 8bpp greyscale and created
            /// blank by the constructor. At each pixel they hold the values of every scan image
            /// from the scan whose check value, recorded in MaxImage, was the best accepted so far.
            /// </summary>
            private List<Bitmap> CombinedImages;
            /// <summary>
            /// Per-pixel best check value seen so far. A check value is the brightest of the white
            /// image and the phase images at that pixel.
            /// </summary>
            private Bitmap MaxImage;

            /// <summary>
            /// Image width
            /// </summary>
            public readonly int Width;
            /// <summary>
            /// Image height
            /// </summary>
            public readonly int Height;

            /// <summary>
            /// Number of images per scan. WhiteIndex, PhaseIndex and NumPhase pick the check images
            /// within a scan: the image at WhiteIndex plus NumPhase consecutive images starting at
            /// PhaseIndex. All of those indices must be below NumImages.
            /// </summary>
            public readonly int NumImages;
            public readonly int WhiteIndex;
            public readonly int PhaseIndex;
            public readonly int NumPhase;            

            /// <summary>
            /// Initializes image. Image pixel format is 8bppIndexed
            /// </summary>
            /// <param name="width">Image width</param>
            /// <param name="height">Image height</param>
            public ScanHDRManager(int width, int height,
                                    int numImages, int whiteIndex, int phaseIndex, int numPhase)
            {
                Width = width;
                Height = height;
                NumImages = numImages;
                WhiteIndex = whiteIndex;
                PhaseIndex = phaseIndex;
                NumPhase = numPhase;

                // InitGreyscaleImage creates MaxImage and each combined image with an identity
                // grey palette, so pixel bytes read directly as grey levels.
                MaxImage = InitGreyscaleImage(width, height, PixelFormat.Format8bppIndexed);
                CombinedImages = new List<Bitmap>();

                for (int i=0; i < numImages; i++)
                {
                    CombinedImages.Add(InitGreyscaleImage(width, height, PixelFormat.Format8bppIndexed));
                }              
            }

            /// <summary>
            /// Merges one scan of NumImages 8bpp images into the combined set; a wrong count
            /// returns false and changes nothing. At each pixel the scan's check value is compared
            /// with the stored best. It replaces the best when it is higher, provided it is below
            /// 250 or nothing non-zero is stored yet. When it does, that pixel of every scan image
            /// is copied into the matching combined image.
            /// </summary>
            public bool AddScan(List<Bitmap> scanImages)
            {
                if (scanImages.Count != NumImages)
                {
                    return false;
                }

                List<BitmapAccessor8bpp> accessScanImages = new List<BitmapAccessor8bpp>();
                List<BitmapAccessor8bpp> accessCheckImages = new List<BitmapAccessor8bpp>();

                List<BitmapAccessor8bpp> accessCombined = new List<BitmapAccessor8bpp>();
                BitmapAccessor8bpp accessMax = null;

                // Accessors are created inside the try, so any opened before a failure are still
                // disposed in the finally block.
                try
                {
                    accessMax = new BitmapAccessor8bpp(MaxImage, ImageLockMode.ReadWrite);
                    for (int i = 0; i < CombinedImages.Count; i++)
                    {
                        accessCombined.Add(new BitmapAccessor8bpp(CombinedImages[i], ImageLockMode.WriteOnly));
                    }
                    for (int i = 0; i < NumImages; i++)
                    {
                        accessScanImages.Add(new BitmapAccessor8bpp(scanImages[i], ImageLockMode.ReadOnly));
                    }

                    // The check list holds the same accessor objects as accessScanImages, so
                    // disposing the scan accessors in the finally block covers them too.
                    accessCheckImages.Add(accessScanImages[WhiteIndex]);
                    for (int i=PhaseIndex; i < PhaseIndex + NumPhase; i++)
                    {
                        accessCheckImages.Add(accessScanImages[i]);
                    }

                    for (int y = 0; y < Height; y++)
                    {
                        Parallel.For(0, Width, x =>
                        {
                            var valMax = GetMaxPixel(accessCheckImages, x, y);
                            byte prevMax = accessMax.GetPixel(x, y);
                            // Example: a stored 180 is replaced by a check value of 240, but not
                            // by 252. A stored 0 accepts even a saturated 255, and after that no
                            // unsaturated value can exceed it.
                            if (valMax < 250 || prevMax == 0)
                            {
                                if (valMax > prevMax)
                                {
                                    accessMax.SetPixel(x, y, valMax);
                                    CopyPixel(accessScanImages, accessCombined, x, y);
                                }
                            }
                        });

                    }
                }
                finally
                {
                    if (accessMax != null)
                        accessMax.Dispose();
                    foreach (var acc in accessCombined)
                        acc.Dispose();
                    foreach (var acc in accessScanImages)
                        acc.Dispose();
                }

                return true;
            }

            /// <summary>
            /// Saves each combined image to the name at the same position, picking the format from
            /// the file name through Utility.GetImageFormat. Saves run in parallel, each on a
            /// different bitmap and file. A count mismatch returns the result of Report.Error
            /// without saving anything.
            /// </summary>
            public bool SaveImages(List<string> names)
            {
                if (NumImages != names.Count)
                {
                    return Report.Error(Errors.AbnormalScanImageCount, "SaveImages()");
                }

                Parallel.For(0, names.Count, (i) =>
                    {
                        CombinedImages[i].Save(names[i], Utility.GetImageFormat(names[i]));
                    });

                return true;
            }

            /// <summary>
            /// Brightest value among the given images at (x, y), or 0 for an empty list.
            /// </summary>
            private byte GetMaxPixel(List<BitmapAccessor8bpp> images, int x, int y)
            {
                byte maxVal = 0;

                for (int i=0; i < images.Count; i++)
                {
                    maxVal = Math.Max(maxVal, images[i].GetPixel(x, y));
                }

                return maxVal;
            }

            /// <summary>
            /// Copies pixel (x, y) from each source image to the target at the same list position.
            /// The target list must be at least as long as the source list, which holds in AddScan
            /// because both have NumImages entries.
            /// </summary>
            private void CopyPixel(List<BitmapAccessor8bpp> sourceImages, List<BitmapAccessor8bpp> targetImages, int x, int y)
            {
                for (int i=0; i < sourceImages.Count; i++)
                {
                    targetImages[i].SetPixel(x, y, sourceImages[i].GetPixel(x, y));
                }
            }
        }

        /// <summary>
        /// Image mask
        /// </summary>
        public class ImageMask
        {
            /// <summary>
            /// Row-major flags, one per pixel. Anyone can read them, but only the class can replace
            /// the array.
            /// </summary>
            public bool[] Values { get; private set; }

            /// <summary>
            /// Creates width * height flags, all set to defaultValue.
            /// </summary>
            public ImageMask(int width, int height, bool defaultValue)
            {
                Values = new bool[width * height];
                for (int i = 0; i < Values.Length; i++)
                {
                    Values[i] = defaultValue;
                }
            }
        }
    }
}
