/*
 * Applies PTGrey camera settings to both cameras of one scanner, on top of the PTGrey settings
 * base form. Each override looks at camera1 and camera2 and acts on whichever is a CameraPTGrey.
 * Mode and format changes stop live video first and restart it in a finally block, so the scanner
 * ends in its earlier video state even if a call throws. A shutter change also updates the
 * scanner's scan and HDR exposure and raises a scanner-setting-changed notification.
 */
using System;
using System.Windows.Forms;
using AdvanceEngine;
using AdvanceUI.Properties;
using Common;
using Common.Resources;
using DevExpress.XtraEditors;
using Exception = System.Exception;

namespace AdvanceUI
{
    public class PTGreyScannerSettings : PTGreySettings
    {
        /// <summary>
        /// The base form is given the first PTGrey camera found, camera1 before camera2, or null if
        /// neither is one.
        /// </summary>
        internal PTGreyScannerSettings(AdvanceScanner _scanner)
            : base(_scanner, _scanner.camera1 as CameraPTGrey ?? _scanner.camera2 as CameraPTGrey)
        {
        }

        /// <summary>
        /// Worked out again on each read, so it follows any camera swap on the scanner; returns
        /// null if there is no scanner.
        /// </summary>
        CameraPTGrey anyCamera
        {
            get
            {
                if (scanner is null)
                    return null;
                return scanner.camera1 as CameraPTGrey ?? scanner.camera2 as CameraPTGrey;
            }
        }

        /// <summary>
        /// Points the base form at the scanner's current PTGrey camera before the base fills the
        /// controls from it.
        /// </summary>
        protected override void UpdateUI()
        {
            camera = anyCamera;

            base.UpdateUI();
        }

        protected override void Apply()
        {
            if (scanner.camera1 is CameraPTGrey camera1PTGrey)
            {
                camera1PTGrey.SaveSettings();
            }

            if (scanner.camera2 is CameraPTGrey camera2PTGrey)
            {
                camera2PTGrey.SaveSettings();
            }
        }

        /// <summary>
        /// Both cameras are restored from their saved values with video stopped, and then the old
        /// shutter time goes back through setShutterTime, so the scanner's exposure fields and
        /// notification are brought back in line too.
        /// </summary>
        protected override void Cancel()
        {
            bool videoRunning = scanner.IsVideoRunning();

            try
            {
                if (videoRunning)
                    scanner.StopVideo();

                RestoreOldSettings(scanner.camera1 as CameraPTGrey);
                RestoreOldSettings(scanner.camera2 as CameraPTGrey);
                setShutterTime(m_OldShutterTime);
            }
            finally
            {
                if (videoRunning)
                    scanner.StartVideo();
            }
        }

        protected override void setShutterTime(double value)
        {
            if (scanner.camera1 is CameraPTGrey camera1PTGrey)
            {
                PTGreyHelper.SetExposure(camera1PTGrey.camera, value);
            }

            if (scanner.camera2 is CameraPTGrey camera2PTGrey)
            {
                PTGreyHelper.SetExposure(camera2PTGrey.camera, value);
            }
            
            // The HDR offset is adjusted so that scan plus offset is still a valid exposure. For
            // example, with a new exposure of 10 and an offset of 5, the offset becomes
            // GetValidExposure(15) minus 10. That stays 5 if 15 is valid.
            scanner.scanExposure = value;
            scanner.hdrExposureSize = scanner.GetValidExposure(scanner.scanExposure + scanner.hdrExposureSize) - scanner.scanExposure;
            
            EngineHandler.CallScannerSettingChanged(scanner.scannerID);
        }

        protected override bool setFormat7Configuration(FlyCapture2Managed.Format7ImageSettings imageSettings, float speed)
        {
            var videoRunning = scanner.IsVideoRunning();

            try
            {
                if (videoRunning)
                    scanner.StopVideo();

                // If camera2 throws here, camera1 has already been changed, and the catch returns
                // false while finally still restarts video.
                if (scanner.camera1 is CameraPTGrey camera1PTGrey)
                {
                    camera1PTGrey.camera.SetFormat7Configuration(imageSettings, speed);
                }

                if (scanner.camera2 is CameraPTGrey camera2PTGrey)
                {
                    camera2PTGrey.camera.SetFormat7Configuration(imageSettings, speed);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (videoRunning)
                    scanner.StartVideo();
            }
        }

        protected override bool setVideoModeAndFrameRate(FlyCapture2Managed.VideoMode mode, FlyCapture2Managed.FrameRate rate)
        {
            bool videoRunning = scanner.IsVideoRunning();

            try
            {
                if (videoRunning)
                    scanner.StopVideo();

                // The non-short-circuit &= still runs camera2 after camera1 fails. The result is
                // true only if every PTGrey camera succeeds.
                bool success = true;
                if (scanner.camera1 is CameraPTGrey camera1PTGrey)
                {
                    success &= setCameraVideoModeAndFrameRate(camera1PTGrey, mode, rate);
                }

                if (scanner.camera2 is CameraPTGrey camera2PTGrey)
                {
                    success &= setCameraVideoModeAndFrameRate(camera2PTGrey, mode, rate);
                }

                return success;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (videoRunning)
                    scanner.StartVideo();
            }
        }

        protected override void setWhiteBalance(uint red, uint blue)
        {
            // White balance is set only on color cameras; monochrome PTGrey cameras are skipped
            // without affecting the other camera.
            if (scanner.camera1 is CameraPTGrey camera1PTGrey && camera1PTGrey.IsColor())
            {
                PTGreyHelper.SetWhiteBalance(camera1PTGrey, red, blue);
            }

            if (scanner.camera2 is CameraPTGrey camera2PTGrey && camera2PTGrey.IsColor())
            {
                PTGreyHelper.SetWhiteBalance(camera2PTGrey, red, blue);
            }
        }
    }
}
