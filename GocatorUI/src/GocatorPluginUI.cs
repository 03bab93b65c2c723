namespace GocatorUI
{
   using System.Drawing;
   using System.Configuration;
   using PluggableScannerBaseUI;

   /// <summary>
   /// Plugin UI implementation
   /// </summary>
   public class GocatorPluginUI : PluginUI
   {
      /// <summary>
      /// Setting access to use when factoring this plugin UI object. The implementation should
      /// return Properties.Settings.Default for the implementing project.
      /// </summary>
      public override ApplicationSettingsBase settings
      {
         // This project's settings, not those of the base plugin.
         get { return Properties.Settings.Default; }
      }

      /// <summary>
      /// Create the Calib tab UserControl
      /// </summary>
      /// <param name="scannerID">ID of the scanner creating the control</param>
      /// <returns>The UserControl for the Calib tab</returns>
      public override ScannerCtrl createCalibrationCtrl(string scannerID)
      {
         // The Calib tab is built from GocatorCalibrationCtrl.
         return new GocatorCalibrationCtrl(scannerID);
      }

      /// <summary>
      /// Create the Live tab UserControl
      /// </summary>
      /// <param name="scannerID">ID of the scanner creating the control</param>
      /// <returns>The UserControl for the Live tab</returns>
      public override LiveCtrl createLiveCtrl(string scannerID)
      {
         // Each call builds a new control, with its own camera panels and its own subscription to
         // settings changes.
         return new GocatorLiveCtrl(scannerID);
      }

      /// <summary>
      /// There is no sensor-specific debug control; the base PluginCtrl is returned.
      /// </summary>
      public override PluginCtrl createDebugCtrl(string pluginID, string scanDir)
      {
         return new PluginCtrl(pluginID);
      }

      /// <summary>
      /// Gets the icon to use for plugin selection lists like Workspace and Login
      /// boxes. This icon is 32x32
      /// </summary>
      public override Image PluginIcon32x32
      {
         get { return Properties.Resources._32x32_hdi; }
      }

      /// <summary>
      /// Gets the icon to use for an ADD/PLUS action. This icon is 32x32
      /// </summary>
      public override Image PluginAddIcon32x32
      {
         get { return Properties.Resources._32x32_hdi_add; }
      }

      /// <summary>
      /// Gets the icon to use for displaying "warning/inconsistency" messages. This icon is 32x32
      /// </summary>
      public override Image PluginWarningIcon32x32
      {
         get { return Properties.Resources._32x32_hdi_warning; }
      }

      /// <summary>
      /// Gets the icon to use for displaying "hardware/connection lost" messages. This icon is 32x32
      /// </summary>
      public override Image PluginErrorIcon32x32
      {
         get { return Properties.Resources._32x32_hdi_disconnect; }
      }
   }
}
