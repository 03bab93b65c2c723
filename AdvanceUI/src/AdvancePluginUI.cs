/*
 * Supplies the Advance scanner's UI parts: calibration and live controls for a scanner ID, a plain
 * debug control, the project's settings, and icons for the normal, add, warning and disconnected
 * states.
 */
using Common.Resources;
using PluggableScannerBaseUI;
using System.Configuration;
using System.Drawing;

namespace AdvanceUI
{
  public class AdvancePluginUI : PluginUI
  {
    public override ScannerCtrl createCalibrationCtrl(string scannerID)
    {
      return new AdvanceCalibrationCtrl(scannerID);
    }

    public override LiveCtrl createLiveCtrl(string scannerID)
    {
      return new AdvanceLiveCtrl(scannerID);
    }

    /// <summary>
    /// scanDir is not used; the debug view is a base PluginCtrl.
    /// </summary>
    public override PluginCtrl createDebugCtrl(string pluginID, string scanDir)
    {
      return new PluginCtrl(pluginID);
    }

    public override System.Configuration.ApplicationSettingsBase settings
    {
      get { return Properties.Settings.Default; }
    }

    public override System.Drawing.Image PluginIcon32x32
    {
      get { return Properties.Resources._32x32_hdi_advance; }
    }

    public override System.Drawing.Image PluginAddIcon32x32
    {
      get { return Properties.Resources._32x32_hdi_advance_add; }
    }

    public override System.Drawing.Image PluginWarningIcon32x32
    {
      get { return Properties.Resources._32x32_hdi_advance_warning; }
    }

    public override System.Drawing.Image PluginErrorIcon32x32
    {
      // The error icon is the disconnect image.
      get { return Properties.Resources._32x32_hdi_advance_disconnect; }
    }
  }
}
