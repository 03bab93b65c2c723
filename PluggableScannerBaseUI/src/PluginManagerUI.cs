using Common;

namespace PluggableScannerBaseUI
{
    /// <summary>
    /// The UI plug-ins loaded from the scanner plug-in folders; a scanner ID ("Plugin::device") picks the
    /// plug-in by its part before "::".
    /// </summary>
    public class PluginManagerUI : PluginManagerBase<PluginUI>
    {
        /// <summary>Null when no UI plug-in serves the scanner.</summary>
        public static LiveCtrl createLiveCtrl(string scannerID)
        {
            PluginUI plugin = GetPlugin(scannerID);
            return plugin == null ? null : plugin.createLiveCtrl(scannerID);
        }

        /// <summary>Null when no UI plug-in serves the scanner.</summary>
        public static ScannerCtrl createCalibrationCtrl(string scannerID)
        {
            PluginUI plugin = GetPlugin(scannerID);
            return plugin == null ? null : plugin.createCalibrationCtrl(scannerID);
        }
    }
}
