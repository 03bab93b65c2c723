#pragma warning disable 1591
#pragma warning disable IDE1006 // Naming Styles

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Static helpers shared across the scanner: native 3D file queries, image loading and exposure
    /// checks, item naming, numeric-aware sorting and camera driver install checks.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Values mirror the integer returned by the native CC_IFSType call, so they must match the
        /// viewer library exactly; the gap before 4 suggests flag-style values.
        /// </summary>
        public enum Type3D3Files
        {
            IFS_INVALID = 0,
            IFS_POINTS = 1,
            IFS_MESH = 2,
            IFS_FRAME_SEQUENCE = 4,
            // Names other parts use: a mesh (IFS) has points and triangles; RAW is a point cloud;
            // a hand-held file is a frame sequence.
            NONE = IFS_INVALID, POINT = IFS_POINTS, TRIANGLE = IFS_MESH, IFS = IFS_POINTS | IFS_MESH,
            RAW = IFS_POINTS, fileTypePointCloud = IFS_POINTS, fileTypeMesh = IFS, fileTypeHumanHeadFile = IFS_FRAME_SEQUENCE
        }

        /// <summary>
        /// File names go through the UTF-8 custom marshaler so paths with non-ANSI characters reach
        /// the native viewer intact.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CC_IFSType([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler")] String a_FileName);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_IFSNumPoints([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler")] String a_FileName);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_IFSNumFaces([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler")] String a_FileName);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_IFSNumNormals([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler")] String a_FileName);

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, int size);

        /// <summary>
        /// Starts as a no-op tracker so callers can report progress without null checks before a
        /// real one is assigned.
        /// </summary>
        public static IProcessingProgress ProcessingProgress = new EmptyProcessingProgress();    // Global processing progress tracker
        public static ApplicationMonitor AppMonitor = new ApplicationMonitor();

        public static Type3D3Files Type3D3(string a_FileName)
        {
            // Any integer the native call returns is cast as is, so a value outside the enum still
            // comes back unnamed rather than as IFS_INVALID.
            return (Type3D3Files)CC_IFSType(a_FileName);
        }

        /// <summary>
        /// Does this string contain characters outside the single-byte range?
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool ContainsUnicodeCharacters(this string input)
        {
            // Characters above 0xff cannot be held in one Latin-1 byte; an empty string returns
            // false.
            return input.Any(c => c > 0xff);
        }

        /// <summary>
        /// Clears invalid files from a filename list
        /// </summary>
        /// <param name="fullPaths">Full paths to all files</param>
        /// <param name="baseFiles">File basenames</param>
        public static void ClearInvalidFiles(List<List<String>> fullPaths, ref List<List<String>> baseFiles)
        {
            // Error checking
            if (fullPaths == null || baseFiles == null) return;
            // Groups are matched by index, so lists of different lengths cannot be paired and are
            // left untouched.
            if (fullPaths.Count != baseFiles.Count) return;

            // Remove all items
            for (int i = fullPaths.Count - 1; i >= 0; i--)
            {
                // Groups whose inner counts differ are skipped, because index j must refer to the
                // same file in both lists.
                if (baseFiles[i] != null && (fullPaths[i].Count == baseFiles[i].Count))
                {
                    // Walking backwards keeps the remaining indices valid after RemoveAt.
                    for (int j = fullPaths[i].Count - 1; j >= 0; j--)
                    {
                        // Remove?
                        if (!File.Exists(fullPaths[i][j])) baseFiles[i].RemoveAt(j);
                    }

                    // Remove group?
                    if (baseFiles[i].Count == 0)
                        baseFiles.RemoveAt(i);
                }
            }

            // An empty result becomes null, so callers must test for null rather than for zero
            // groups.
            if (baseFiles.Count == 0) baseFiles = null;
        }

        /// <summary>
        /// Convert a resolution string to a size
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public static Size resolution(string res)
        {
            // A null, empty or malformed string yields 0x0 instead of throwing.
            Size s = new Size(0, 0);
            if (String.IsNullOrEmpty(res)) return s;

            // Expects a form like "1920x1080", giving Width 1920 and Height 1080; an uppercase 'X'
            // does not split, and non-numeric parts make int.Parse throw.
            String[] tokens = res.Split(new char[] { 'x' });
            if (tokens.Length != 2) return s;
            s.Width = int.Parse(tokens[0]);
            s.Height = int.Parse(tokens[1]);

            return s;
        }
        /// <summary>
        /// Load an image from a file
        /// </summary>
        /// <param name="fName"></param>
        /// <returns></returns>
        public static Bitmap loadImage(String fName)
        {
            // Indexed-palette images are returned as loaded by default.
            return loadImage(fName, true);
        }

        /// <summary>
        /// Load an image from a file
        /// </summary>
        /// <param name="fName"></param>
        /// <param name="allowIndexedPalette">Whether to use indexed palette</param>
        /// <returns></returns>
        public static Bitmap loadImage(String fName, bool allowIndexedPalette)
        {
            try
            {
                // Every failure, including a missing or unreadable file, returns null instead of
                // throwing.
                if (!File.Exists(fName)) return null;
                FileStream stream = new FileStream(fName, FileMode.Open, FileAccess.Read);
                MemoryStream memStream = new MemoryStream();
                stream.CopyTo(memStream);
                stream.Close();
                System.Drawing.Image temp = System.Drawing.Image.FromStream(memStream);

                // Re-drawing into a new Bitmap gives a non-indexed format, which some drawing code
                // requires.
                if (!allowIndexedPalette && ImageProcessing.HasIndexedPalette(temp.PixelFormat))
                    temp = new Bitmap(temp);

                return (Bitmap)temp;
            }
            catch (Exception)
            {
            }

            // Fail
            return null;
        }

        /// <summary>
        /// True when any file in the same folder starts with the given file name, so "Scan1" also
        /// matches "Scan10.png"; the check is case-sensitive.
        /// </summary>
        public static bool filePrefixExists(String name)
        {
            String s = Path.GetDirectoryName(name);
            String[] files = Files.GetFilesPattern(s, "*");
            if (files == null || files.Length == 0) return false;
            name = Path.GetFileName(name);
            for (int i = 0; i < files.Length; i++)
            {
                String file = Path.GetFileName(files[i]);
                if (file.StartsWith(name)) return true;
            }

            return false;
        }

        /// <summary>
        /// Same prefix rule as filePrefixExists, applied to subfolders.
        /// </summary>
        public static bool dirPrefixExists(String name)
        {
            String s = Path.GetDirectoryName(name);
            String[] dirs = Files.GetDirectoriesPattern(s, "*");
            if (dirs == null || dirs.Length == 0) return false;
            name = Path.GetFileName(name);
            for (int i = 0; i < dirs.Length; i++)
            {
                String dir = Path.GetFileName(dirs[i]);
                if (dir.StartsWith(name)) return true;
            }

            return false;
        }

        /// <summary>
        /// Based on a root, get the relative path to a directory
        /// </summary>
        /// <param name="root"></param>
        /// <param name="dir"></param>
        /// <returns>Relative path or null on failure</returns>
        public static String relativePath(String root, String dir)
        {
            // root Must be the beginning of the directory
            if (!dir.StartsWith(root)) return null;

            // Remove root
            dir = dir.Replace(root, "");

            // Remove leading backslashes
            dir = dir.TrimStart(new char[] { '\\' });

            return dir;
        }

        /// <summary>
        /// Numbering starts at 1, giving names like Scan1, Scan2.
        /// </summary>
        public static String NewItemName(String a_BasePath, String a_Prefix)
        {
            return NewItemName(a_BasePath, a_Prefix, 1);
        }

        public static String NewItemName(String a_BasePath, String a_Prefix, int startIdx)
        {
            // Error checking
            if (a_BasePath == null || a_Prefix == null)
                return null;

            // Starts one below startIdx because the loop increments before its first test.
            int i = startIdx - 1;
            String name = null;
            do
            {
                i++;
                // Because the test matches by prefix, Scan1 is skipped whenever Scan10 exists,
                // even if Scan1 itself is free.
                name = Path.Combine(a_BasePath, a_Prefix + i.ToString());
            }
            while (Utility.dirPrefixExists(name) || Utility.filePrefixExists(name));

            return name;
        }

        /// <summary>
        /// Uses the bare prefix when it is free; otherwise numbering starts at 2, so the bare name
        /// counts as the first item.
        /// </summary>
        public static String NewItemNameOmitFirst(String a_BasePath, String a_Prefix)
        {
            // Check the "clean" text first
            String name = Path.Combine(a_BasePath, a_Prefix);
            if (dirPrefixExists(name) || filePrefixExists(name))
                return NewItemName(a_BasePath, a_Prefix, 2);
            return name;
        }

        /// <summary>
        /// Dispose an array of images
        /// </summary>
        /// <param name="imgList"></param>
        public static void DisposeImages(Image[] imgList)
        {
            // Entries are nulled after disposal so a second call does not dispose them again.
            if (imgList == null)
                return;

            for (int i = 0; i < imgList.Length; i++)
            {
                if (imgList[i] != null)
                {
                    imgList[i].Dispose();
                    imgList[i] = null;
                }
            }
        }

        /// <summary>
        /// Converts a BMP to 24-bit BMP
        /// </summary>
        /// <param name="imgFile"></param>
        public static void ConvertTo24BitBMP(String imgFile)
        {
            // The source is copied before the file is deleted, because a Bitmap built from a file
            // keeps that file locked until it is disposed.
            Bitmap bmp = new Bitmap(imgFile);
            ImageFormat format = bmp.RawFormat;
            Bitmap bmpCopy = new Bitmap(bmp);   // Convert from potential index palette
            bmp.Dispose();

            // Saved as 24-bit data in the file's own format (24-bit BMP data for a BMP file),
            // encoded before the original is deleted.
            Bitmap bmp24 = bmpCopy.Clone(new Rectangle(0, 0, bmpCopy.Width, bmpCopy.Height), PixelFormat.Format24bppRgb);
            MemoryStream encoded = new MemoryStream();
            bmp24.Save(encoded, format);
            bmp24.Dispose();
            bmpCopy.Dispose();
            File.Delete(imgFile);
            File.WriteAllBytes(imgFile, encoded.ToArray());
        }

        /// <summary>
        /// Returns a solid-colour 24bpp image; the caller owns and must dispose it.
        /// </summary>
        public static System.Drawing.Image GetRGBImage(Size size, Color c)
        {
            System.Drawing.SolidBrush brush = new SolidBrush(c);
            Bitmap bmp = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(bmp);
            g.FillRectangle(brush, 0, 0, size.Width, size.Height);

            return bmp;
        }

        public static System.Drawing.Image GetGammaImage(Size size, float gamma)
        {
            // A gamma of 0.5 gives level 127; values outside 0..1 make FromArgb throw.
            int level = (int)(255.0f * gamma);
            return Utility.GetRGBImage(size, System.Drawing.Color.FromArgb(level, level, level));
        }

        /// <summary>
        /// Returns min when value is below it and max when above it; min is assumed to be no
        /// greater than max.
        /// </summary>
        public static T Clamp<T>(T min, T value, T max) where T : IComparable
        {
            if (value.CompareTo(min) < 0)
                value = min;
            else if (value.CompareTo(max) > 0)
                value = max;
            return value;
        }

        public static void Clamp<T>(T min, ref T value, T max) where T : IComparable
        {
            if (value.CompareTo(min) < 0)
                value = min;
            else if (value.CompareTo(max) > 0)
                value = max;
        }

        public static double Lerp(double min, double max, double amount)
        {
            return min + ((max - min) * amount);
        }

        public static long Lerp(long min, long max, double amount)
        {
            // The scaled difference is truncated toward zero, so Lerp(0, 10, 0.99) gives 9.
            return min + (long)((max - min) * amount);
        }

        public static int Lerp(int min, int max, double amount)
        {
            return min + (int)((max - min) * amount);
        }

        /// <summary>
        /// Pulls the appended number from the end of a name
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static int ParseNumberAtEnd(String text)
        {
            // Steps back over trailing digits; i ends just before the first digit of the number.
            int i = text.Length;
            while (--i >= 0 && Char.IsDigit(text[i])) ;

            // Returns -1 when there are no trailing digits, e.g. "Scan12" gives 12 and "Scan"
            // gives -1.
            if (i == text.Length - 1)
                return -1;

            int num = 0;
            // Very long digit runs overflow int without an error.
            while ((++i < text.Length))
                num = num * 10 + (text[i] - '0');

            return num;
        }

        public static int ParseNumberAtStart(String text)
        {
            int i = 0;
            while (i < text.Length && Char.IsDigit(text[i])) i++;

            // Returns -1 when there is no leading digit, e.g. "12abc" gives 12.
            if (i == 0)
                return -1;

            int num = 0;
            for (int j = 0; j < i; j++)
                num = num * 10 + (text[j] - '0');

            return num;
        }

        public static List<double> GetExposureSteps(double min, double max, double frequency)
        {
            List<double> results = new List<double>();
            if (min >= max || frequency <= 0)
                return results;

            // Treats frequency as Hz and the steps as milliseconds: 50 Hz gives 20 ms steps.
            double increment = 1000 / frequency;
            // Steps start at one increment rather than at min; with min 0, max 50 and 20 ms steps
            // the result is 20, 40, 60, so the last step can go past max.
            int maxStep = (int)Math.Ceiling((max - min) / increment);
            for (int i = 1; i <= maxStep; i++)
            {
                results.Add(i * increment);
            }

            return results;
        }

        /// <summary>
        /// Finds an ImageFormat from a file's extension
        /// </summary>
        /// <param name="fileName">File to lookup</param>
        /// <returns>System.Drawing.Imaging.ImageFormat</returns>
        public static System.Drawing.Imaging.ImageFormat GetImageFormat(String fileName)
        {
            // Get extension
            String ext = Path.GetExtension(fileName);
            // Names without an extension, and unknown extensions, return null.
            if (String.IsNullOrWhiteSpace(ext))
                return null;

            // Return the proper extension
            switch (ext.ToLower())
            {
                case ".jpg":
                case ".jpeg":
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                case ".bmp":
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                case ".png":
                    return System.Drawing.Imaging.ImageFormat.Png;
                case ".gif":
                    return System.Drawing.Imaging.ImageFormat.Gif;
                case ".tif":
                case ".tiff":
                    return System.Drawing.Imaging.ImageFormat.Tiff;
            }

            return null;
        }

        /// <summary>
        /// Gets the pixel percentage of images which are overexposed
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static double GetOverexposedPercentage(Bitmap img)
        {
            if (img == null) return 0;

            int[] hist = ImageProcessing.GetHistogram(img);
            // Percentage of all pixels in the top histogram bin; an image with no pixels would
            // divide by zero.
            int total = img.Width * img.Height;

            // Get overexpose values
            int overIdx = hist.Length - 1;
            double overPerc = hist[overIdx] * 100.0 / total;
            return overPerc;
        }

        /// <summary>
        /// Gets the pixel percentage of images which are underexposed
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static double GetUnderexposedPercentage(Bitmap img)
        {
            if (img == null) return 0;

            int[] hist = ImageProcessing.GetHistogram(img);
            int total = img.Width * img.Height;

            // The first index of the histogram is under-exposed
            int idx = 0;
            // Percentage of pixels in the lowest histogram bin.
            double perc = hist[idx] * 100.0 / total;
            return perc;
        }

        /// <summary>
        /// Check if this img is a HDR candidate
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static bool CheckHDR(Bitmap img)
        {
            // Either test alone marks the image as an HDR candidate; hotspots are checked first.
            if (img == null) return false;

            // Get histogram of image
            int[] histogram = ImageProcessing.GetHistogram(img);

            // Check if hdr due to hotspots
            if (CheckHDR_Hotspots(ref histogram)) { return true; }

            // Check if hdr due to large range
            if (CheckHDR_LargeRange(ref histogram)) { return true; }

            return false;
        }

        /// <summary>
        /// Check if the histogram covers a large range
        /// </summary>
        /// <param name="histogram"></param>
        /// <returns></returns>
        private static bool CheckHDR_LargeRange(ref int[] histogram)
        {
            // HDR Due to a large range
            double perLower = 20; double perHigher = 50;
            // Clamping keeps the percentages within 0..100 if the constants change.
            Clamp(0, ref perLower, 100);
            Clamp(0, ref perHigher, 100);

            // With 256 bins, 20 percent gives bin 51 as the end of the low band.
            int lower = (int)Math.Floor(perLower * histogram.Length / 100.0);
            // With 256 bins, 50 percent gives bin 128 as the start of the high band.
            int higher = (int)Math.Floor(perHigher * histogram.Length / 100.0);

            int cntLow = 0;
            int cntMid = 0;
            int cntHigh = 0;

            for (int i = 0; i < lower; i++) { cntLow += histogram[i]; }
            for (int i = lower; i < higher; i++) { cntMid += histogram[i]; }
            for (int i = higher; i < histogram.Length; i++) { cntHigh += histogram[i]; }

            int num = cntMid + cntHigh + cntLow;

            // Test the share of the mid section
            double perMid = 25.0;
            // Share of pixels in the middle band; an all-zero histogram gives NaN, which fails the
            // comparison.
            double midPercent = cntMid * 100.0 / num;
            if (midPercent > perMid) { return true; }

            return false;
        }

        /// <summary>
        /// Check if we can identify hotspots
        /// </summary>
        /// <param name="histogram"></param>
        /// <returns></returns>
        private static bool CheckHDR_Hotspots(ref int[] histogram)
        {
            double perLower = 35;
            Clamp(0, ref perLower, 100);

            // With 256 bins, the 35 percent split is at bin 89; the test is true when more pixels
            // lie below it than above.
            int split = (int)Math.Floor(perLower * histogram.Length / 100.0);
            int lower = 0;
            int higher = 0;

            for (int i = 0; i < split; i++) { lower += histogram[i]; }
            for (int i = split; i < histogram.Length; i++) { higher += histogram[i]; }
            if (lower > higher) { return true; }

            return false;
        }

        public static bool MaskByMin(Bitmap bmp, byte minValue, ref ImageProcessing.ImageMask mask)
        {
            // Works only on 8bpp indexed images; returns false otherwise. The mask is indexed by
            // pixel number in the same order as the accessor.
            if (bmp.PixelFormat != PixelFormat.Format8bppIndexed) return false;

            BitmapAccessor8bpp access = new BitmapAccessor8bpp(bmp, ImageLockMode.ReadOnly);
            // Only clears mask entries, so masks from several calls combine as a logical AND.
            for (int i = 0; i < mask.Values.Length; i++)
            {
                if (access.GetPixel(i) < minValue)
                    mask.Values[i] = false;
            }

            access.Dispose();
            return true;
        }

        public static bool ApplyMask(ref Bitmap bmp, ImageProcessing.ImageMask mask)
        {
            // Error check
            if (bmp.PixelFormat != PixelFormat.Format8bppIndexed) return false;

            // Unmasked pixels are set to zero; all other pixels are left unchanged.
            BitmapAccessor8bpp access = new BitmapAccessor8bpp(bmp, ImageLockMode.WriteOnly);
            for (int i = 0; i < mask.Values.Length; i++)
            {
                if (mask.Values[i] == false) access.SetPixel(i, (byte)0);
            }

            access.Dispose();
            return true;
        }

        /// <summary>
        /// Orders two runs of digits by the numbers they spell, whatever their length.
        /// </summary>
        public static int CompareDigitRuns(String digitsA, String digitsB)
        {
            digitsA = digitsA.TrimStart('0');
            digitsB = digitsB.TrimStart('0');
            return digitsA.Length != digitsB.Length ? digitsA.Length.CompareTo(digitsB.Length) : String.CompareOrdinal(digitsA, digitsB);
        }

        /// <summary>
        /// Natural sort of file names: after a shared prefix, numeric runs are compared as numbers,
        /// so "Scan2" sorts before "Scan10".
        /// </summary>
        public static int CompareNumericStrings(String x, String y)
        {
            try
            {
                String a = Path.GetFileName(x);
                String b = Path.GetFileName(y);

                int startIdx = 0;
                int end = 0;
                bool firstFound = true;

                // Remembers where the first digit run shared by both names begins, and stops at
                // the first character that differs, ignoring case.
                for (; startIdx < a.Length && startIdx < b.Length; startIdx++)
                {
                    if (!firstFound)
                        firstFound = !Char.IsDigit(a, startIdx);

                    // Check if both start with digits
                    if (Char.IsDigit(a, startIdx) && Char.IsDigit(b, startIdx) && firstFound)
                    {
                        end = startIdx;
                        firstFound = false;
                    }

                    if (!a.Substring(startIdx, 1).Equals(b.Substring(startIdx, 1), StringComparison.CurrentCultureIgnoreCase))
                        break;
                }

                // Cut off start
                startIdx = end;
                // Cutting at that digit position lets the next step read the full numbers, e.g.
                // "Scan12" and "Scan9" become "12" and "9".
                if (startIdx > 0)
                {
                    a = a.Substring(startIdx);
                    b = b.Substring(startIdx);
                }

                int idxA = 0;
                int idxB = 0;

                // Count leading digits
                for (; idxA < a.Length; idxA++)
                    if (!Char.IsDigit(a, idxA)) break;

                // Count leading digits
                for (; idxB < b.Length; idxB++)
                    if (!Char.IsDigit(b, idxB)) break;

                // We found a number?
                if (idxA > 0 && idxB > 0)
                {
                    // Numbers are compared by their digits, so numbers of any length are ordered.
                    int order = CompareDigitRuns(a.Substring(0, idxA), b.Substring(0, idxB));

                    // Made it?
                    if (order > 0)
                        return 1;
                    else if (order < 0)
                        return -1;

                    // If number is the same, then test letters
                    return a.Substring(idxA).CompareTo(b.Substring(idxB));
                }

                // Use default compare
                return new System.Collections.CaseInsensitiveComparer().Compare(x, y);
            }
            catch (Exception e)
            {
                e.ToString();
            }

            // Do nothing
            return 0;
        }

        /// <summary>
        /// A driver counts as installed when its registry key exists and has an InstallDir value.
        /// </summary>
        public static bool CheckSpinnakerInstall()
        {
            try
            {
                // The key is read in the 64-bit or 32-bit registry view that matches the running
                // process.
                Microsoft.Win32.RegistryKey regKey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Point Grey Research, Inc.\Spinnaker\");
                if (regKey2 == null) return false;

                object val = regKey2.GetValue("InstallDir");

                if (val != null) return true;

                return false;
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
        }


        public static bool CheckFlyCapInstall()
        {
            try
            {
                Microsoft.Win32.RegistryKey regKey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Point Grey Research, Inc.\FlyCapture2\");
                if (regKey2 == null) return false;

                object val = regKey2.GetValue("InstallDir");

                if (val != null) return true;

                return false;
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// For pylon, the key existing is enough; no value is checked.
        /// </summary>
        public static bool CheckPylonInstall()
        {
            try
            {
                Microsoft.Win32.RegistryKey regKey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Basler\pylon");
                if (regKey2 == null) return false;

                return true;
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Returns the port once input waits, or throws TimeoutException after its ReadTimeout, as its read would.
        /// Mono's read restarts its whole timeout each time a signal interrupts the wait, as the garbage collector's
        /// thread suspension does, so while another thread allocates it never times out; on Mono the first byte is
        /// waited for here. Elsewhere it returns the port at once.
        /// </summary>
        public static System.IO.Ports.SerialPort WaitForInput(this System.IO.Ports.SerialPort port)
        {
            if (Type.GetType("Mono.Runtime") == null || port.ReadTimeout == System.IO.Ports.SerialPort.InfiniteTimeout) return port;
            System.Diagnostics.Stopwatch waited = System.Diagnostics.Stopwatch.StartNew();
            while (port.BytesToRead == 0)
            {
                if (waited.ElapsedMilliseconds >= port.ReadTimeout) throw new TimeoutException();
                System.Threading.Thread.Sleep(1);
            }
            return port;
        }
    }
}
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore 1591
