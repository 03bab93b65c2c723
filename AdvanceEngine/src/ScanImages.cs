/*
 * Builds the image sequences a structured-light scanner projects (a black frame, a grey "white"
 * frame, binary patterns and phase patterns) and keeps them as bitmap files in folders named after
 * resolution and intensity settings. The native library writes each pattern set straight to disk,
 * to the file paths that imageNames builds. The managed side then reads the folder back with
 * loadImages and gives each image a PImageTag that marks its role. A folder is reused when its
 * file count matches the requested count; otherwise it is emptied and generated again. GDI+ also
 * draws the solid frames, a stripe test image and a focus grid directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Common;
using PluggableScannerBase;

namespace AdvanceEngine
{
    /// <summary>
    /// Stateless helpers whose only shared state is the pattern folders on disk.
    /// </summary>
    public static class ScanImages
    {
        /// <summary>
        /// The native side writes one phase image per path in imgsOut, passed as UTF-8 strings, and
        /// returns false on failure; getPhasePatterns turns that false into a null result.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", EntryPoint = "CC_GeneratePhaseImages", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_GeneratePhaseImages(
            int height, int width, int nBinImages, int nPhaseImages, float low,
            float high, bool vertical,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))]
            string[] imgsOut);

        /// <summary>
        /// Writes nImages binary patterns to the paths in imgsOut; a false return makes
        /// getBinaryPatterns return null.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", EntryPoint = "CC_GenerateBinaryImages", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_GenerateBinaryImages(
            int height, int width, int nImages, float high,
            bool vertical,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))]
            string[] imgsOut);

        /// <summary>
        /// Writes to a folder under folderPath rather than the application-data cache that
        /// GetScanPatterns reads, and returns nothing.
        /// </summary>
        public static void generateScanPatterns(Size size, int numBinaryImages, int numPhaseImages, float binaryHigh, float phaseLow, float phaseHigh, bool vertical, bool widePhase, string folderPath)
        {
            // For a 1024x768 size with 8 binary and 4 phase images, the folder is "Images/1024x768
            // (8bin -4ph )/BinaryImages".
            string binaryImagesDir = Path.Combine(folderPath, "Images", $"{size.Width}x{size.Height} ({numBinaryImages}bin -{numPhaseImages}ph )", "BinaryImages");
            string phaseImagesDir = Path.Combine(folderPath, "Images", $"{size.Width}x{size.Height} ({numBinaryImages}bin -{numPhaseImages}ph )", "PhaseImages");
            // Both folders are emptied on every call, so this always regenerates instead of
            // reusing files the way getBinaryPatterns and getPhasePatterns do.
            Files.EmptyDirectory(binaryImagesDir);
            Files.EmptyDirectory(phaseImagesDir);

            List<string> names = imageNames(binaryImagesDir, numBinaryImages);
            CC_GenerateBinaryImages(size.Height, size.Width, numBinaryImages, binaryHigh, vertical, names.ToArray());

            names = imageNames(phaseImagesDir, numPhaseImages);
            // The phase generator also receives the binary count, so a phase set depends on how
            // many binary images precede it.
            CC_GeneratePhaseImages(size.Height, size.Width, numBinaryImages, numPhaseImages, phaseLow, phaseHigh, vertical, names.ToArray());
        }

        /// <summary>
        /// For ordinary phase sets, both the binary folder of the same orientation and the phase
        /// folder must hold exactly the requested counts to be reused. For the wide set, only the
        /// phase count is checked, so wide files made with a different binary count are still
        /// reused.
        /// </summary>
        private static Image[] getPhasePatterns(Size size, int numBinaryImages, int numPhaseImages, float binaryHigh, float phaseLow, float phaseHigh, bool vertical, bool widePhase)
        {
            string path = phaseImagesPath(size, binaryHigh, phaseLow, phaseHigh, vertical, widePhase);
            if ((nCurrentBinaryPatterns(size, binaryHigh, phaseLow, phaseHigh, vertical) != numBinaryImages && !widePhase) || nCurrentPhasePatterns(size, binaryHigh, phaseLow, phaseHigh, vertical, widePhase) != numPhaseImages)
            {
                Files.EmptyDirectory(path);
                List<string> names = imageNames(path, numPhaseImages);
                if (!CC_GeneratePhaseImages(size.Height, size.Width, numBinaryImages, numPhaseImages, phaseLow, phaseHigh, vertical, names.ToArray()))
                {
                    return null;
                }
            }
            // The i-th file returned by Files.GetSupportedImages is tagged T_P0 offset by i, which
            // replaces the T_WHITE tag and mString that loadImages set.
            Image[] images = loadImages(path);
            for (int i = 0; i < images.Length; i++)
            {
                PImageTag.eImage imageType = (PImageTag.eImage)(PImageTag.eImage.T_P0 + i);
                images[i].Tag = new PImageTag(imageType);
            }
            return images;
        }

        private static Image[] getBinaryPatterns(Size size, int numBinaryImages, float binaryHigh, float phaseLow, float phaseHigh, bool vertical)
        {
            // The file count is the only freshness check: a folder holding the right number of
            // files is loaded as is.
            string path = binaryImagesPath(size, binaryHigh, phaseLow, phaseHigh, vertical);
            if (nCurrentBinaryPatterns(size, binaryHigh, phaseLow, phaseHigh, vertical) != numBinaryImages)
            {
                Files.EmptyDirectory(path);
                List<string> names = imageNames(path, numBinaryImages);
                if (!CC_GenerateBinaryImages(size.Height, size.Width, numBinaryImages, binaryHigh, vertical, names.ToArray()))
                {
                    return null;
                }
            }
            Image[] images = loadImages(path);
            for (int i = 0; i < images.Length; i++)
            {
                PImageTag.eImage imageType = (PImageTag.eImage)((int)PImageTag.eImage.T_B0 + i);
                images[i].Tag = new PImageTag(imageType);
            }
            return images;
        }

        /// <summary>
        /// Reads the three intensity levels from application settings, then delegates to the full
        /// overload.
        /// </summary>
        public static Image[] GetScanPatterns(Size size, int nBinaryImages, int nPhaseImages, bool verticalOnly, bool appendWidePhase)
        {
            return GetScanPatterns(size, nBinaryImages, nPhaseImages, Properties.Settings.Default._Scanning_BinaryImagesHigh, Properties.Settings.Default._Scanning_PhaseImagesLow,
                Properties.Settings.Default._Scanning_PhaseImagesHigh, verticalOnly, appendWidePhase);
        }

        /// <summary>
        /// The result is ordered black, white, vertical binary, vertical phase, then either
        /// horizontal binary and phase or the vertical wide-phase set. With 8 binary and 4 phase
        /// images in full mode that gives 2+8+4+8+4 = 26 images.
        /// </summary>
        public static Image[] GetScanPatterns(Size size, int numBinaryImages, int numPhaseImages, float binaryHigh, float phaseLow, float phaseHigh, bool verticalOnly, bool appendWidePhase)
        {
            List<Image> images = new List<Image>();
            // Outside vertical-only mode the size is forced to 1024x768 whatever was passed. Size
            // is a struct, so the caller's value is untouched.
            if (!verticalOnly)
            {
                size.Width = 1024;
                size.Height = 768;
            }
            Image black = generateBlackImage(size);
            Image white = generateWhiteImage(size, binaryHigh);
            Image[] phaseVertical = getPhasePatterns(size, numBinaryImages, numPhaseImages, binaryHigh, phaseLow, phaseHigh, true, false);
            Image[] binaryVertical = getBinaryPatterns(size, numBinaryImages, binaryHigh, phaseLow, phaseHigh, true);
            images.Add(black);
            images.Add(white);
            images.AddRange(binaryVertical);
            images.AddRange(phaseVertical);
            if (!verticalOnly)
            {
                Image[] phaseHorizontal = getPhasePatterns(size, numBinaryImages, numPhaseImages, binaryHigh, phaseLow, phaseHigh, false, false);
                Image[] binaryHorizontal = getBinaryPatterns(size, numBinaryImages, binaryHigh, phaseLow, phaseHigh, false);
                images.AddRange(binaryHorizontal);
                images.AddRange(phaseHorizontal);
            }
            else if (appendWidePhase)
            {
                // The wide set uses at most the configured binary count. For example, requesting 8
                // with a setting of 5 passes 5 to the native generator.
                numBinaryImages = Math.Min(numBinaryImages, PluggableScannerBase.Properties.Settings.Default.Scanning_WidePhase_NumBinaryImages);
                Image[] widePhaseVertical = getPhasePatterns(size, numBinaryImages, numPhaseImages, binaryHigh, phaseLow, phaseHigh, true, appendWidePhase);
                images.AddRange(widePhaseVertical);
            }
            return images.ToArray();
        }

        /// <summary>
        /// Lens patterns ship beside the executable and are only loaded, never generated; the
        /// result is null when that folder is missing.
        /// </summary>
        public static Image[] GetLensPatterns()
        {
            string lensPatternPath = lensScanImagesPath();
            return loadImages(lensPatternPath);
        }

        /// <summary>
        /// Levels are scaled to 0–255 and truncated, so binaryHigh 1.0, phaseHigh 0.8, phaseLow 0.2
        /// give "1024x768 (255-204-51)". Settings that truncate to the same integers share a
        /// folder. Image counts are not part of the name, which is why the count checks exist.
        /// </summary>
        private static string rootPath(Size size, float binaryHigh, float phaseLow, float phaseHigh)
        {
            int high = (int)(binaryHigh * 255);
            int pHigh = (int)(phaseHigh * 255);
            int pLow = (int)(phaseLow * 255);
            return Path.Combine(Paths.ApplicationDataPath(), "Images", $"{size.Width}x{size.Height} (" + high + "-" + pHigh + "-" + pLow + ")");
        }

        /// <summary>
        /// Each root holds three phase folders: vertical, vertical wide ("_W") and horizontal
        /// ("_H").
        /// </summary>
        private static string phaseImagesPath(Size size, float binaryHigh, float phaseLow, float phaseHigh, bool vertical, bool widePhase)
        {
            if (vertical)
            {
                if (widePhase)
                {
                    return Path.Combine(rootPath(size, binaryHigh, phaseLow, phaseHigh), "Phase_Images_W");
                }
                else
                {
                    return Path.Combine(rootPath(size, binaryHigh, phaseLow, phaseHigh), "Phase_Images");
                }
            }
            else
            {
                return Path.Combine(rootPath(size, binaryHigh, phaseLow, phaseHigh), "Phase_Images_H");
            }
        }

        private static string binaryImagesPath(Size size, float binaryHigh, float phaseLow, float phaseHigh, bool vertical)
        {
            if (vertical)
            {
                return Path.Combine(rootPath(size, binaryHigh, phaseLow, phaseHigh), "Binary_Images");
            }
            else
            {
                return Path.Combine(rootPath(size, binaryHigh, phaseLow, phaseHigh), "Binary_Images_H");
            }
        }

        private static string lensScanImagesPath()
        {
            return Path.Combine(Paths.ExecutablePath(), "Images", "Lensscan");
        }

        /// <summary>
        /// Returns null when the folder does not exist. Each image gets a T_WHITE tag whose mString
        /// joins the file path with its last-write file time, so a file regenerated at the same
        /// path yields a different string. Image.FromFile keeps each file open until the image is
        /// disposed.
        /// </summary>
        internal static Image[] loadImages(string dir)
        {
            if (!Directory.Exists(dir))
            {
                return null;
            }
            List<string> imageFiles = Files.GetSupportedImages(dir);
            int len = imageFiles.Count;
            // The array's runtime type is Bitmap[], stored in an Image[] through array covariance.
            Image[] images = new Bitmap[len];
            for (int i = 0; i < len; i++)
            {
                images[i] = Image.FromFile(imageFiles[i]);
                PImageTag tag = new PImageTag(PImageTag.eImage.T_WHITE)
                {
                    mString = imageFiles[i] + File.GetLastWriteTime(imageFiles[i]).ToFileTime().ToString()
                };
                images[i].Tag = tag;
            }
            return images;
        }

        /// <summary>
        /// With nImages 3 this gives U0000.bmp, U0001.bmp and U0002.bmp in dir; zero or negative
        /// yields an empty list. The four-digit padding keeps names in numeric order below 10000.
        /// </summary>
        internal static List<string> imageNames(string dir, int nImages)
        {
            List<string> filenames = new List<string>();
            int i;
            for (i = 0; i < nImages; i++)
            {
                filenames.Add(Path.Combine(dir, "U" + i.ToString("0000") + ".bmp"));
            }
            return filenames;
        }

        /// <summary>
        /// Counts files in the folder that phaseImagesPath selects, using the "*" pattern;
        /// getPhasePatterns compares this count with the requested one.
        /// </summary>
        internal static int nCurrentPhasePatterns(Size size, float binaryHigh, float phaseLow, float phaseHigh, bool vertical, bool widePhase)
        {
            List<string> filenames = Files.GetSupportedImages(phaseImagesPath(size, binaryHigh, phaseLow, phaseHigh, vertical, widePhase), "*");
            return filenames.Count;
        }

        internal static int nCurrentBinaryPatterns(Size size, float binaryHigh, float phaseLow, float phaseHigh, bool vertical)
        {
            List<string> filenames = Files.GetSupportedImages(binaryImagesPath(size, binaryHigh, phaseLow, phaseHigh, vertical), "*");
            return filenames.Count;
        }

        /// <summary>
        /// color is a packed ARGB value as read by Color.FromArgb(int), with alpha in the high
        /// byte. The result is tagged T_WHITE whatever the colour.
        /// </summary>
        internal static Image generateColorImage(int color, Size size)
        {
            SolidBrush brush = new SolidBrush(Color.FromArgb(color));
            Image whiteImage = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(whiteImage);
            g.FillRectangle(brush, 0, 0, size.Width, size.Height);
            whiteImage.Tag = new PImageTag(PImageTag.eImage.T_WHITE);
            return whiteImage;
        }

        /// <summary>
        /// No drawing is done; the frame relies on a new 24bpp Bitmap starting with zeroed, black
        /// pixels.
        /// </summary>
        internal static Image generateBlackImage(Size size)
        {
            Image blackImage = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb)
            {
                Tag = new PImageTag(PImageTag.eImage.T_BLACK)
            };
            return blackImage;
        }

        /// <summary>
        /// binaryHigh is a 0–1 fraction: 0.75 gives 191 on each channel. Values outside 0–1 push
        /// the level outside 0–255, which Color.FromArgb rejects with ArgumentException.
        /// </summary>
        private static Color getWhiteColor(float binaryHigh)
        {
            int brightness = (int)(255 * binaryHigh);
            Color img = Color.FromArgb(brightness, brightness, brightness);
            return img;
        }

        internal static Image generateWhiteImage(Size size, float binaryHigh)
        {
            SolidBrush brush = new SolidBrush(getWhiteColor(binaryHigh));
            Image whiteImage = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(whiteImage))
            {
                g.FillRectangle(brush, 0, 0, size.Width, size.Height);
            }
            whiteImage.Tag = new PImageTag(PImageTag.eImage.T_WHITE);
            return whiteImage;
        }

        /// <summary>
        /// Draws vertical stripes with an 8-pixel period. Column i uses level |cos(π·(i mod
        /// 8)/7)|·binaryHigh: with binaryHigh 1, column 0 is 255, column 3 is about 56 and column 7
        /// is 255 again. The profile therefore dips and returns to full brightness within each
        /// period.
        /// </summary>
        internal static Image generatePhasePattern(Size size, float binaryHigh)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Color[] colors = new Color[8];
                Pen[] pens = new Pen[8];
                int i;
                for (i = 0; i < 8; i++)
                {
                    double c = Math.Abs(Math.Cos(Math.PI * (i / (8d - 1))));
                    int cc = (int)(255.0 * c * binaryHigh);
                    colors[i] = Color.FromArgb(255, cc, cc, cc);
                    pens[i] = new Pen(colors[i]);
                }
                int w = bmp.Width;
                for (i = 0; i < w; ++i)
                {
                    int c = i % 8;
                    g.DrawLine(pens[c], i, 0, i, bmp.Height);
                }
            }
            bmp.Tag = new PImageTag(PImageTag.eImage.T_P0);
            return bmp;
        }

        /// <summary>
        /// Draws on a grey background at the binaryHigh level a 25-pixel grid of 13-pixel square
        /// outlines, blue horizontal and red vertical lines through their centres, and filled
        /// marker squares in a plus shape at the centre and mirrored near the corners.
        /// </summary>
        public static Image generateFocusPattern(Size size, float binaryHigh)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                byte cc = (byte)(255.0f * binaryHigh);
                SolidBrush brush = new SolidBrush(Color.FromArgb(cc, cc, cc));
                g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                brush.Dispose();
                // Subtracting 6 makes (cx, cy) the top-left of a 13-pixel square centred on the
                // image. x0 and y0 step back to the first grid position at or above that origin
                // minus one pitch, so the grid passes exactly through (cx, cy). For 1024x768: cx
                // 506, cy 378, x0 −19, y0 −22.
                int cx = bmp.Width / 2 - 6;
                int cy = bmp.Height / 2 - 6;
                int x0 = (cx % 25) - 25;
                int y0 = (cy % 25) - 25;
                // y1 is a grid row below the image bottom lined up with cy: for height 768, 793 −
                // (390 mod 25) = 778, which is 400 below cy.
                int y1 = (bmp.Height) + 25 - ((bmp.Height - cy) % 25);
                int imageWidth = bmp.Width;
                // Rows start above the top edge at y0. Red vertical lines are drawn only during
                // the first row pass because each spans the full height.
                for (int y = bmp.Height, yy = y0; yy < y; yy += 25)
                {
                    g.DrawLine(Pens.Blue, 0, yy + 6, imageWidth - 1, yy + 6);
                    for (int xx = x0; xx < imageWidth; xx += 25)
                    {
                        if (yy == y0)
                        {
                            g.DrawLine(Pens.Red, xx + 6, 0, xx + 6, y - 1);
                        }
                        g.DrawRectangle(Pens.Black, xx, yy, 12, 12);
                    }
                }
                List<Point> points = new List<Point>();
                // The centre cell plus the four cells one pitch left, up, right and down form the
                // central plus marker.
                int[] dxCoords = new int[] { 0, -1, 0, 1, 0 }, dyCoords = new int[] { 0, 0, -1, 0, 1 };
                for (int m = 0; m < dxCoords.Length; ++m)
                {
                    int xx = (cx + dxCoords[m] * 25), yy = (cy + dyCoords[m] * 25);
                    points.Add(new Point(xx, yy));
                }
                // Top markers sit at grid cells (5,5), (6,5) and (5,6) from the grid origin, and
                // each is mirrored about the centre with cx·2 − xx. For 1024x768 the first lands
                // at x 106, y 103, and its mirror at x 906.
                int[] dxCorners = new int[] { 5, 6, 5 }, dyCorners = new int[] { 5, 5, 6 };
                for (int m = 0; m < dxCorners.Length; ++m)
                {
                    int xx = (x0 + dxCorners[m] * 25), yy = (y0 + dyCorners[m] * 25);
                    points.Add(new Point(xx, yy));
                    points.Add(new Point((cx * 2 - xx), yy));
                }
                // Bottom markers are measured upward from y1 in whole pitches (6, 6 and 7), so
                // they stay on grid rows. With y1 778 they land at y 628, 628 and 603.
                int[] dxCornersBottom = new int[] { 5, 6, 5 }, dyCornersBottom = new int[] { 6, 6, 7 };
                for (int m = 0; m < dxCornersBottom.Length; ++m)
                {
                    int xx = (x0 + dxCornersBottom[m] * 25), yy = (y1 - dyCornersBottom[m] * 25);
                    points.Add(new Point(xx, yy));
                    points.Add(new Point((cx * 2 - xx), yy));
                }
                foreach (Point point in points)
                {
                    // A 13x13 fill covers exactly the area of a 12x12 DrawRectangle outline, which
                    // spans 13 pixels per side.
                    g.FillRectangle(Brushes.Black, point.X, point.Y, 13, 13);
                }
            }
            bmp.Tag = new PImageTag(PImageTag.eImage.T_WHITE);
            return bmp;
        }
    }
}
