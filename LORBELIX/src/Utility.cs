using System;
using PluggableScannerBase;

namespace LORBELIX
{
    /// <summary>
    /// Common utility for Plugin import/export
    /// </summary>
    static class Utility
    {
        /// <summary>
        /// Returns a guaranteed valid file name (no illegal characters)
        /// </summary>
        /// <param name="potentialName">A potential valid file name</param>
        /// <returns>A valid file name</returns>
        internal static string GetValidFileName(string potentialName)
        {
            // potentialName must not be null. An empty result is possible if every character is
            // invalid.
            string ret = potentialName;

            string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) +
                                  new string(System.IO.Path.GetInvalidPathChars());

            foreach (char c in invalidChars)
            {
                ret = ret.Replace(c.ToString(), ""); // Strip invalid file chars
            }

            return ret;
        }

        internal static string GenerateScannerID(string pluginID)
        {
            DateTime currentTime = DateTime.Now;
            // Keeps the low 17 bits of the tick count, giving 0 to 131071. On a clash the number
            // counts up, e.g. "P::500" then "P::501".
            ulong num = (ulong)(currentTime.Ticks & 0x01FFFF);
            string id = pluginID + "::" + num;
            while (ScannerManager.GetScannerByID(id) != null)
            {
                num += 1UL;
                id = pluginID + "::" + num;
            }
            return id;
        }
    }
}
