/*
 * Settings form for a scanner with up to two TB2 cameras. It sends exposure and white balance to
 * each camera through TB2Manager, using the camera serial parsed as an integer. UpdateUI picks
 * whichever slot holds a TB2 camera before the base form refreshes. Cancel restores the saved
 * settings on both cameras and pauses video around the restore if it was running.
 */
using System.Windows.Forms;
using AdvanceEngine;
using PluggableScannerBase;
using Common.Resources;
using CommonUI;

namespace AdvanceUI
{
    public class TB2ScannerSettings : TB2Settings
    {
        /// <summary>
        /// Returns camera1 if it is a CameraTB2, otherwise camera2 if it is one, otherwise null;
        /// also null when no scanner is set.
        /// </summary>
        CameraTB2 anyCamera
        {
            get
            {
                if(scanner == null)
                    return null;

                return (scanner.camera1 as CameraTB2) ?? (scanner.camera2 as CameraTB2);
            }
        }

        internal TB2ScannerSettings(AdvanceScanner _scanner)
            : base(_scanner, _scanner.camera1 as CameraTB2)
        {
        }


        protected override void UpdateUI()
        {
            // Refreshes the base camera field so the base form reads a TB2 camera even when only
            // camera2 is one.
            camera = anyCamera;

            base.UpdateUI();
        }


        protected override void Apply()
        {
            Camera camera1 = scanner.camera1;
            Camera camera2 = scanner.camera2;
        }

        protected override void Cancel()
        {
            // Recorded first so the finally block restarts video only if it was running, even when
            // a restore throws.
            bool bRestart = scanner.IsVideoRunning();

            try
            {
                if (bRestart) scanner.StopVideo();

                RestoreOldSettings(scanner.camera1 as CameraTB2);
                RestoreOldSettings(scanner.camera2 as CameraTB2);
                setShutterTime(m_OldShutterTime);
            }
            finally
            {
                if (bRestart) scanner.StartVideo();
            }
        }

        protected override void setShutterTime(double value)
        {
            int serial = 0;

            CameraTB2 camera = scanner.camera1 as CameraTB2;
            if (camera != null)
            {
                // int.Parse throws if the serial is not a plain integer, which skips every later
                // step.
                serial = int.Parse(camera.serial);
                TB2Manager.SetExposure(serial, value);
            }

            camera = scanner.camera2 as CameraTB2;
            if (camera != null)
            {
                serial = int.Parse(camera.serial);
                TB2Manager.SetExposure(serial, value);
            }

            scanner.scanExposure = value;
            // Keeps the HDR exposure as an offset from the scan exposure: for example, exposure 10
            // with size 5 becomes GetValidExposure(15) minus 10.
            scanner.hdrExposureSize = scanner.GetValidExposure(scanner.scanExposure + scanner.hdrExposureSize) - scanner.scanExposure;
            Common.EngineHandler.CallScannerSettingChanged(scanner.scannerID);
        }

        protected override void setWhiteBalance(double red, double green, double blue)
        {
            int serial = 0;

            CameraTB2 camera = scanner.camera1 as CameraTB2;
            // Only color cameras receive white balance; monochrome ones are skipped.
            if (camera != null && camera.IsColor())
            {
                serial = int.Parse(camera.serial);
                TB2Manager.SetWhiteBalance(serial, red, green, blue);
            }

            camera = scanner.camera2 as CameraTB2;
            if (camera != null && camera.IsColor())
            {
                serial = int.Parse(camera.serial);
                TB2Manager.SetWhiteBalance(serial, red, green, blue);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TB2ScannerSettings
            // 
            this.ClientSize = new System.Drawing.Size(297, 368);
            this.Name = "TB2ScannerSettings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
