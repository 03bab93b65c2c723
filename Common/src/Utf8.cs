using System.Linq;

namespace Common
{
    public static partial class Utf8
    {
        /// <summary>
        /// True when str holds a character that one ANSI byte cannot hold (above 0xFF); strings
        /// made by EncodeIfNeeded never do, which is how DecodeIfNeeded tells them apart.
        /// </summary>
        public static bool NeedsEncoding(string str)
        {
            return str != null && str.ContainsUnicodeCharacters();
        }
    }
}
