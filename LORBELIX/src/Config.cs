/*
 * Holds mutable static settings shared within the assembly.
 */
namespace LORBELIX
{
    static class Config
    {
        internal static bool AllowUI = true;

        /// <summary>
        /// Both arrays start null until assigned.
        /// </summary>
        internal static string[] SupportedModelPrefixes = null;
        internal static int[] SupportedOptionCodes = null;
    }
}
