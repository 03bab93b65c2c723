/*
 * Supplies the scan-box plugin's UI pieces to the pluggable scanner base: its calibration and live
 * controls for a given scanner ID, its settings store and its icons. Each factory override builds
 * a new control, while the settings and icon properties hand back shared static objects.
 */
using System.Configuration;
using PluggableScannerBaseUI;
using System.Drawing;
using SettingsProperties = ScanboxUI.Properties.Settings;
using ResourceProperties = ScanboxUI.Properties.Resources;

namespace ScanboxUI
{
    /// <summary>
    /// @ingroup ScanboxUi
    /// </summary>
    public class SBPluginUI : PluginUI
    {
        public override ScannerCtrl createCalibrationCtrl(string scannerID)
        {
            return new SBCalibrationCtrl( scannerID );
        }

        public override LiveCtrl createLiveCtrl(string scannerID)
        {
            return new SBLiveCtrl(scannerID);
        }       

        /// <summary>
        /// The scan directory is not used; the debug control is a plain PluginCtrl built only from
        /// the plugin ID.
        /// </summary>
        public override PluginCtrl createDebugCtrl(string pluginID, string scanDir)
        {
            return new PluginCtrl(pluginID);
        }

        /// <summary>
        /// Returns the synchronized Default singleton, so all callers share one settings object.
        /// </summary>
        public override ApplicationSettingsBase settings
        {
            get { return SettingsProperties.Default; }
        }

#region ICON PROPERTIES ------------------------------------------------------

        public override Image PluginIcon32x32
        {
            get { return ResourceProperties._32x32_scanbox; }
        }

        public override Image PluginAddIcon32x32
        {
            get { return ResourceProperties._32x32_scanbox_add; }
        }

        public override Image PluginWarningIcon32x32
        {
            get { return ResourceProperties._32x32_scanbox_warning; }
        }

        /// <summary>
        /// The error state uses the disconnect image.
        /// </summary>
        public override Image PluginErrorIcon32x32
        {
            get { return ResourceProperties._32x32_scanbox_disconnect; }
        }

#endregion ICON PROPERTIES ---------------------------------------------------

    } // SBPluginUI
} // ScanboxUi
