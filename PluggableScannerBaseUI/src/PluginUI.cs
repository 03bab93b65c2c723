using System.Configuration;
using System.Drawing;

namespace PluggableScannerBaseUI
{
    /// <summary>
    /// The UI half of a scanner plug-in. PluginManagerUI finds it in the plug-in's folder and keys it by
    /// PluginUtils.pluginID, so a class named like its engine plug-in plus "UI" serves that plug-in's scanners.
    /// </summary>
    public abstract class PluginUI
    {
        /// <summary>The Calib tab control for a scanner.</summary>
        public abstract ScannerCtrl createCalibrationCtrl(string scannerID);

        /// <summary>The Live pane control for a scanner.</summary>
        public abstract LiveCtrl createLiveCtrl(string scannerID);

        public abstract PluginCtrl createDebugCtrl(string pluginID, string scanDir);

        /// <summary>The settings of the implementing project (its Properties.Settings.Default).</summary>
        public abstract ApplicationSettingsBase settings { get; }

        public virtual Image PluginIcon32x32 { get { return Properties.Resources._32x32_scanner; } }

        public virtual Image PluginAddIcon32x32 { get { return Properties.Resources._32x32_scanner_add; } }

        public virtual Image PluginWarningIcon32x32 { get { return Properties.Resources._32x32_scanner_warning; } }

        public virtual Image PluginErrorIcon32x32 { get { return Properties.Resources._32x32_scanner_disconnect; } }
    }
}
