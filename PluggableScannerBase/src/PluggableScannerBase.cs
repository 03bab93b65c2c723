/*
 * Routes scanner and scan creation to the plugin registered for a scanner ID and broadcasts
 * shutdown and clean-up settings to every loaded plugin. The static methods of PluginManager look
 * up a plugin through the inherited GetPlugin and GetPluginList, then hand the work to it. CAMERA
 * holds integer indices for the two cameras and the texture slot. PluginScannerDisplayInfo builds
 * the text shown for a scanner ID.
 */
using System.IO;
using System.Collections.Generic;
using System.Drawing.Imaging;

using Common;


namespace PluggableScannerBase
{
    public class CAMERA {
        public const int NONE = -1;
        public const int CAM1 = 0;
        public const int CAM2 = 1;
        public const int TEXTURE = 2;
        public const int NUM_CAMERAS = 3;
    }

    public class PluginManager : PluginManagerBase<Plugin>
    {
        public static void Exit() {
            foreach(Plugin plugin in GetPluginList())
                plugin.Exit();
        }

        public static Scanner CreateScanner(string scannerID, string scannerDir) {
            Plugin plugin = GetPlugin(scannerID);
            if(plugin == null)
                return null;

            // Only IDs whose parseDeviceID part is not blank reach the plugin's CreateScanner; a
            // blank part returns null whatever canCreateNew says.
            string withoutNewName = PluginUtils.parseDeviceID(scannerID);

            if(string.IsNullOrWhiteSpace(withoutNewName)) {
                if(!plugin.canCreateNew)
                    return null;
                return null;
            } else {
                return plugin.CreateScanner(scannerID, scannerDir);
            }
        }
        public static Scan CreateScan(string scannerID, string scanDir) {
            Plugin plugin = GetPlugin(scannerID);
            if(plugin == null)
                return null;
            // The directory is made before the plugin sees it, so plugin Scan constructors can
            // assume it exists.
            if(!Directory.Exists(scanDir))
                Directory.CreateDirectory(scanDir);
            return plugin.CreateScan(scanDir);
        }

        public static Scan UpconvertScan(string scanDir) {
            List<Plugin> plugins = GetPluginList();
            // Plugins are asked in list order and the first non-null result wins; null means no
            // plugin recognised the directory.
            foreach(Plugin plugin in plugins) {
                Scan scan = plugin.UpconvertScan(scanDir);
                if(scan != null)
                    return scan;
            }
            return null;
        } 
        public static void SetCleanUpType(int cleanUpType) {
            foreach(Plugin plugin in GetPluginList())
                plugin.SetCleanUpType(cleanUpType);
        }
    }

    // used by scan_manage form
    public class PluginScannerDisplayInfo {
        public readonly string ScannerID;
        public readonly string FriendlyID;
        public bool IsNew;

        public PluginScannerDisplayInfo(string scannerID, string friendlyID) {
            ScannerID = scannerID;
            Plugin plugin = Common.PluginManagerBase<Plugin>.GetPlugin(ScannerID);
            string without = PluginUtils.parseDeviceID(ScannerID);

            // Precedence: a non-blank friendlyID, then the raw ID when no plugin matches, then
            // friendlyIDHack alone for a blank parsed part, otherwise friendlyIDHack with the
            // parsed part in parentheses, e.g. "X" and "abc" give "X (abc)".
            if(!string.IsNullOrWhiteSpace(friendlyID))
                FriendlyID = friendlyID;
            else if(plugin == null)
                FriendlyID = scannerID;
            else if(string.IsNullOrWhiteSpace(without))
                FriendlyID = plugin.friendlyIDHack;
            else
                FriendlyID = plugin.friendlyIDHack + " (" + without + ")";
        }
        public override string ToString() {
            return FriendlyID;
        }
    }
}
