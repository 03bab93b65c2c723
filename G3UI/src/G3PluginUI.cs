/*
 * Gives the pluggable scanner UI the G3 calibration and live controls, a plain PluginCtrl for
 * debugging, and this project's default settings.
 */
using System.Configuration;
using CommonUI;
using G3Engine;
using PluggableScannerBaseUI;

namespace G3UI
{
	public class G3PluginUI : PluginUI
	{
		public override ScannerCtrl createCalibrationCtrl(string scannerID)
		{
			return new G3CalibrationCtrl(scannerID);

		}

		public override LiveCtrl createLiveCtrl(string scannerID)
		{
			return new G3LiveCtrl(scannerID);
		}
		public override PluginCtrl createDebugCtrl(string pluginID, string scanDir)
		{
			
			// scanDir is not used; only the plugin ID reaches the control.
			return new PluginCtrl(pluginID);
		}
		public override ApplicationSettingsBase settings
		{
			get { return Properties.Settings.Default; }
		}
	}
}
