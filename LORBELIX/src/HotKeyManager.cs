using System;
using System.Collections.Generic;
using Common;

namespace LORBELIX
{
    /// <summary>
    /// The hot keys that scripts assign (SetHotKey): each runs its script when pressed. Kept as
    /// (name, key, description), in the order they were set.
    /// </summary>
    internal static class HotKeyManager
    {
        internal delegate void HotKeysUpdatedHandler();
        internal static event HotKeysUpdatedHandler Updated;

        private static readonly List<Tuple<string, HotKey, string>> hotKeys = new List<Tuple<string, HotKey, string>>();

        internal static int numHotKeys { get { return hotKeys.Count; } }
        internal static List<Tuple<string, HotKey, string>> keyList { get { return new List<Tuple<string, HotKey, string>>(hotKeys); } }

        /// <summary>Assigns the key to the script, replacing what the key ran before.</summary>
        internal static bool Set(string name, string key, string script, string description)
        {
            var hotKey = new HotKey(key, () => ScriptManager.RunScript(script));
            if (!hotKey.Register()) return false;
            remove(hotKey.keyData);
            hotKeys.Add(Tuple.Create(name, hotKey, description));
            Updated?.Invoke();
            return true;
        }

        internal static bool Unset(string key)
        {
            bool removed = remove(HotKey.StringToKeys(key));
            if (removed) Updated?.Invoke();
            return removed;
        }

        private static bool remove(System.Windows.Forms.Keys keyData)
        {
            var old = hotKeys.FindAll(t => t.Item2.keyData == keyData);
            foreach (var t in old)
            {
                t.Item2.Unregister();
                hotKeys.Remove(t);
            }
            return old.Count > 0;
        }
    }
}
