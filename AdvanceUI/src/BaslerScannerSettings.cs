/*
 * Adapts the Basler settings form to a scanner with up to two Basler cameras, sending each
 * exposure and white-balance change to both of them. Apply saves each camera's settings. Cancel
 * stops any running video, restores both cameras and the old shutter time, then restarts the
 * video. The form's camera is picked again on every UI refresh, with camera1 preferred.
 */
using Common;
using Basler.Pylon;
using System.Drawing;
using System.Windows.Forms;
using AdvanceEngine;

namespace AdvanceUI
{
   public class BaslerScannerSettings : AdvanceUI.BaslerSettings
   {
      /// <summary>
      /// Yields camera1 if it is a Basler camera, else camera2 if Basler, else null; also null when
      /// no scanner is set.
      /// </summary>
      private CameraBasler anyCamera
      {
         get
         {
            if (scanner == null)
               return null;
            return scanner.camera1 as CameraBasler ?? scanner.camera2 as CameraBasler; 
         }
      }
      internal BaslerScannerSettings(AdvanceScanner _scanner) :
         base(_scanner, _scanner.camera1 as CameraBasler ?? _scanner.camera2 as CameraBasler) { }

      protected override void UpdateUI()
      {
         camera = anyCamera;
         base.UpdateUI();
      }

      protected override void Apply()
      {
         CameraBasler cam = scanner.camera1 as CameraBasler;
         if (cam != null) cam.SaveSettings();

         cam = scanner.camera2 as CameraBasler;
         if (cam != null) cam.SaveSettings();
      }

      protected override void Cancel()
      {
         // Video is stopped during the restore and restarted in finally, so a failed restore still
         // leaves the video running as it was.
         bool restart = scanner.IsVideoRunning();
         try
         {
            if (restart) scanner.StopVideo();
            RestoreOldSettings(scanner.camera1 as CameraBasler);
            RestoreOldSettings(scanner.camera2 as CameraBasler);
            setShutterTime(m_OldShutterTime);
         }
         finally
         {
            if (restart) scanner.StartVideo();
         }

      }

      protected override void setShutterTime(double value)
      {
         CameraBasler cam = scanner.camera1 as CameraBasler;
         if (cam != null) BaslerHelper.SetExposure(cam.camera, value);
         cam = scanner.camera2 as CameraBasler;
         if (cam != null) BaslerHelper.SetExposure(cam.camera, value);

         scanner.scanExposure = value;
         // The HDR size stays an offset from the new base exposure: the new base plus the old size
         // goes through GetValidExposure, and the base is then subtracted again.
         scanner.hdrExposureSize = scanner.GetValidExposure(scanner.scanExposure + scanner.hdrExposureSize) - scanner.scanExposure;
         EngineHandler.CallScannerSettingChanged(scanner.scannerID);
      }

      protected override void setWhiteBalance(double red, double green, double blue)
      {
         CameraBasler cam = scanner.camera1 as CameraBasler;
         // Only cameras that report color get white balance; monochrome cameras are skipped.
         if (cam != null && cam.IsColor()) BaslerHelper.SetWhiteBalance(cam.camera, red, green, blue);
         cam = scanner.camera2 as CameraBasler;
         if (cam != null && cam.IsColor()) BaslerHelper.SetWhiteBalance(cam.camera, red, green, blue);
      }
      private void InitializeComponent()
      {
            this.SuspendLayout();
            // BaslerScannerSettings
            this.ClientSize = new System.Drawing.Size(297, 368);
            this.Name = "BaslerScannerSettings";
            this.ResumeLayout(false);
            this.PerformLayout();
      }
   }
}
