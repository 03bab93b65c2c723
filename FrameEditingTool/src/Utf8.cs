using System;
using System.Text;


namespace FrameEditingTool
{
    public static partial class Utf8
    {
        /// <summary>
        /// Converts text read from a Utf-8 file into Unicode if detected.
        /// Used because .Net will read Utf-8 encoded text as ANSI.
        /// </summary>
        /// <returns> String converted if needed or original string passed in</returns>
        /// <param name="str">String.</param>
        public static string DecodeIfNeeded(string str)
        {
            // Null passes straight through, so callers may chain this on unread values.
            if (str == null)
                return null;

            // If we have 2-byte or 3-byte sequence in UTF8 (and 4-byte for more than 16-bit unicode) we need conversion)
            if (NeedsEncoding(str))
                return str;

            // With an exception fallback, any byte sequence that is not valid UTF-8 throws, and
            // the catch below returns the input unchanged.
            var dec = Encoding.UTF8.GetDecoder();
            // This throw exception by intention
            dec.Fallback = new DecoderExceptionFallback();

            // A UTF-8 decode never yields more chars than it had ANSI bytes, and each ANSI char
            // maps to at least one byte, so str.Length chars is enough.
            char[] chrs = new char[str.Length];
            byte[] bytes = Encoding.Default.GetBytes(str);

            int bytesUsed;
            bool completed;
            int charsUsed = 0;

            try
            {
                dec.Convert(bytes, 0, bytes.Length, chrs, 0, chrs.Length, true, out bytesUsed, out charsUsed, out completed);
            }
            catch
            {
                // seems any extended ANSI string will throw "{"Unable to translate Unicode character \\uD83D at index 569 to specific code page."}"
                return str;
            }


            // Only charsUsed chars are kept; the rest of the buffer is padding.
            return new string(chrs, 0, charsUsed);
        }

        /// <summary>
        /// True when the string holds a character that the ANSI code page cannot carry, so it has to
        /// travel as Utf-8.
        /// </summary>
        public static bool NeedsEncoding(string str)
        {
            return Encoding.Default.GetString(Encoding.Default.GetBytes(str)) != str;
        }

        /// <summary>
        /// Encodes a string value if needed to be read as Utf-8
        /// </summary>
        /// <returns>Utf-8 encoded string or original</returns>
        /// <param name="str">String.</param>
        public static string EncodeIfNeeded(string str)
        {
            if (str == null)
                return null;

            // Strings that pass the check are returned as is, so plain text costs no allocation.
            if (!NeedsEncoding(str))
                return str;

            // UTF-8 bytes read back through the ANSI code page: each byte becomes one char, so the
            // result is longer than the input when multibyte characters are present.
            return Encoding.Default.GetString(Encoding.UTF8.GetBytes(str));
        }
    }
}
