using System;

namespace Common
{
    // Plug-in and device IDs: "<pluginID>::<deviceID>", e.g. "GocatorPlugin::18447"
    public static class PluginUtils
    {
        public const string tokenizer = "::";

        /// <summary>
        /// The ID a plug-in class is registered under: its type name, less a trailing "UI", so a
        /// UI plug-in (GocatorPluginUI) shares the ID of its scanner plug-in (GocatorPlugin).
        /// </summary>
        public static string pluginID(Type t)
        {
            string name = t.Name;
            return name.EndsWith("UI") ? name.Substring(0, name.Length - 2) : name;
        }

        public static string[] tokenizeID(string ID)
        {
            // StringSplitOptions.None keeps empty tokens, and Split always returns at least one
            // element. An ID without "::" yields one token, so parseDeviceID returns null for it.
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
