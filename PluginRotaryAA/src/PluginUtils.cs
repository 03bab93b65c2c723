/*
 * Splits IDs of the form plugin::device on "::", e.g. "AA::COM5" gives "AA" and "COM5"; an ID
 * without the token has no device part, so parseDeviceID returns null.
 */
using System;

namespace PluginRotaryAA
{
    class PluginUtils
    {
        public const string tokenizer = "::";

        public static string[] tokenizeID(string ID)
        {
            return ID.Split(new string[] { tokenizer }, StringSplitOptions.None);
        }

        public static string parsePluginID(string ID)
        {
            string[] tokens = tokenizeID(ID);
            if (tokens.Length < 1)
                return null;

            return tokens[0];
        }

        public static string parseDeviceID(string ID)
        {
            string[] tokens = tokenizeID(ID);
            if (tokens.Length < 2)
                return null;

            return tokens[1];
        }
    }
}
