/*
 * Extension wrappers that hand a string to the Utf8 decode and encode helpers; null yields null.
 */
using Common.Resources;

namespace Common
{
    public static class StringExtensions
    {
        public static string FromUtf8(this string str)
        {
            return Utf8.DecodeIfNeeded(str);
        }

        public static string ToUtf8(this string str)
        {
            return Utf8.EncodeIfNeeded(str);
        }
    }
}
