/*
 * Static helpers for ordering file names, parsing numbers and sizes from text, and rewriting an
 * image as a 24-bit BMP. The methods share no state.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace FrameEditingTool
{
    class Utility
    {
        /// <summary>
        /// Compares by file name. It finds where a digit run shared by both names begins, at or
        /// before the first differing character. If both names have digits from there, the runs
        /// decide through Common.Utility.CompareDigitRuns and the rest of the names breaks ties.
        /// For "scan12.bin" and "scan9.bin", both names hold digits at index 4, which is also where
        /// they differ, so "12" is compared with "9". Otherwise the full paths are compared
        /// case-insensitively, and any exception yields 0.
        /// </summary>
        public static int CompareNumericStrings(string x, string y) {
            try {
                string fileName1 = Path.GetFileName(x);
                string fileName2 = Path.GetFileName(y);

                int first = 0;
                int start = 0;
                bool checkForDigit = true;
                for(; first < fileName1.Length && first < fileName2.Length; ++first) {
                    if(!checkForDigit)
                        checkForDigit = !Char.IsDigit(fileName1, first);
                    if(Char.IsDigit(fileName1, first) && Char.IsDigit(fileName2, first)) {
                        if(checkForDigit) {
                            start = first;
                            checkForDigit = false;
                        }
                    }

                    if(!fileName1.Substring(first, 1).Equals(fileName2.Substring(first, 1), StringComparison.CurrentCultureIgnoreCase)) {
                        break;
                    }
                }
                // start stays 0 when no shared digit run was found, so the digit lengths are then
                // measured from the beginning of the names.
                first = start;
                if(first > 0) {
                    fileName1 = fileName1.Substring(first);
                    fileName2 = fileName2.Substring(first);
                }

                int len1 = 0;
                for(; len1 < fileName1.Length && Char.IsDigit(fileName1, len1); ++len1) {
                }
                int len2 = 0;
                for(; len2 < fileName2.Length && Char.IsDigit(fileName2, len2); ++len2) {
                }

                if(len1 > 0 && len2 > 0) {
                    int order = Common.Utility.CompareDigitRuns(fileName1.Substring(0, len1), fileName2.Substring(0, len2));

                    if(order > 0)
                        return 1;
                    if(order < 0)
                        return -1;
                    return (fileName1.Substring(len1)).CompareTo((fileName2.Substring(len2)));
                }

                return new CaseInsensitiveComparer().Compare(x, y);
            }
            catch(Exception error) {
                error.ToString();
            }
            return 0;
        }
        /// <summary>
        /// "1920x1080" gives 1920 by 1080. Null, empty, or anything that 'x' does not split into
        /// exactly two parts gives 0 by 0, and non-numeric parts make Int32.Parse throw.
        /// </summary>
        internal static Size resolution(string res) {
			Size rslt = new Size(0, 0);
			if (String.IsNullOrEmpty(res)) {
                return rslt;
            }

			var splits = res.Split('x');
			if(splits.Length != 2) {
				return rslt;
			}
			rslt.Width = Int32.Parse(splits[0]);
			rslt.Height = Int32.Parse(splits[1]);

			return rslt;
        }
        /// <summary>
        /// Walks back over trailing digits, so "frame042" gives 42. Text with no trailing digit,
        /// including empty text, gives -1.
        /// </summary>
        public static int ParseNumberAtEnd(string text) {
            int e = text.Length;
            while(--e >= 0 && char.IsDigit(text[e])) ;
            if(e == text.Length - 1) {
                return -1;
            }
            int val = 0;
            while(++e < text.Length) {
                val = (val * 10) + (int)(text[e] - '0');
            }
            return val;
        }
        /// <summary>
        /// Leading digits only, so "12ab" gives 12; text that does not start with a digit,
        /// including empty text, gives -1.
        /// </summary>
        public static int ParseNumberAtStart(string text) {

            int n = 0;
            while(n < text.Length && char.IsDigit(text[n])) n++;

            if(n == 0) {
                return -1;
            }

            int val = 0;
            for(int i = 0; i < n; i++) {
                val = (val * 10) + (int)(text[i] - '0');
            }

            return val;
        }
        /// <summary>
        /// The image is encoded into memory and the source bitmap disposed before File.Delete,
        /// because a Bitmap loaded from a file keeps that file open. The new bytes then replace the
        /// file at the same path.
        /// </summary>
        public static void ConvertTo24BitBMP(string imgFile) {
            Bitmap origBMP = new Bitmap(imgFile);
            Bitmap newBMP = origBMP.Clone(new Rectangle(0, 0, origBMP.Width, origBMP.Height), PixelFormat.Format24bppRgb);
            MemoryStream encoded = new MemoryStream();
            newBMP.Save(encoded, ImageFormat.Bmp);
            origBMP.Dispose();
            File.Delete(imgFile);
            File.WriteAllBytes(imgFile, encoded.ToArray());
            newBMP.Dispose();
        }
    }
}
