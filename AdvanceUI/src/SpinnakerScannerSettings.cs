/*
 * Settings panel for a scanner with up to two Spinnaker cameras. It pushes exposure and video-mode
 * changes to each camera's node map, saves camera settings on Apply, and restores the old settings
 * and shutter time on Cancel. Calls that reconfigure cameras first stop live video and restart it
 * in a finally block, so video runs afterwards whenever it ran before, even if an exception is
 * thrown.
 */
using System;
using System.Windows.Forms;

using AdvanceEngine;
using Common;
using PluggableScannerBaseUI;

using DevExpress.XtraNavBar;
using DevExpress.XtraEditors;

namespace AdvanceUI
{
    public class SpinnakerScannerSettings : SpinnakerSettings
    {
        /// <summary>
        /// Gets the first connected camera available 
        /// </summary>
        private CameraSpinnaker anyCamera
        {
            get
            {
                if (scanner == null)
                    return null;

                // camera1 is preferred. camera2 is used only when camera1 is null or disconnected.
                // A connected camera1 that is not a CameraSpinnaker yields null without checking
                // camera2.
                if (scanner.camera1 != null && scanner.camera1.IsConnected())
                    return scanner.camera1 as CameraSpinnaker;
                else if (scanner.camera2 != null && scanner.camera2.IsConnected())
                    return scanner.camera2 as CameraSpinnaker;

                return null;
            }
        }

        /// <summary>
        /// The base receives the first camera that casts to CameraSpinnaker, whether or not it is
        /// connected. _scanner must not be null.
        /// </summary>
        internal SpinnakerScannerSettings(AdvanceScanner _scanner)
            : base(_scanner, (_scanner.camera1 as CameraSpinnaker) ?? (_scanner.camera2 as CameraSpinnaker))
        { 
        }
        /// <summary>
        /// <copydoc cref="ScannerSettings.UpdateUI" />
        /// </summary>
        protected override void UpdateUI()
        {
            // The camera is refreshed before the base redraws, so the UI follows whichever camera
            // is connected now. This is null if none is connected.
            camera = anyCamera;
            
            base.UpdateUI();
        }
        /// <summary>
        /// <copydoc cref="ScannerSettings.Apply" />
        /// </summary>
        protected override void Apply()
        {
            // Settings are saved on every Spinnaker camera, connected or not.
            CameraSpinnaker cam = null;
            cam = scanner.camera1 as CameraSpinnaker;
            if (cam != null) cam.SaveSettings();
            cam = scanner.camera2 as CameraSpinnaker;
            if (cam != null) cam.SaveSettings();
        }
        /// <summary>
        /// <copydoc cref="ScannerSettings.Cancel" />
        /// </summary>
        protected override void Cancel()
        {
            // Check if we need to stop the video
            bool wasRunning = scanner.IsVideoRunning();
            try
            {

                // Old settings are restored only on connected cameras, but the shutter time below
                // is sent to both.
                if (wasRunning) scanner.StopVideo();
                // Restore the old configuration
                if (scanner.camera1 != null && scanner.camera1.IsConnected())
                    RestoreOldSettings(scanner.camera1 as CameraSpinnaker);
                if (scanner.camera2 != null && scanner.camera2.IsConnected())
                    RestoreOldSettings(scanner.camera2 as CameraSpinnaker);
                setShutterTime(m_OldShutterTime);
            }
            finally
            {
                if (wasRunning) scanner.StartVideo();
            }
        }
        /// <summary>
        /// <copydoc cref="ScannerSettings.setShutterTime" />
        /// </summary>
        protected override void setShutterTime(double value)
        {
            CameraSpinnaker cam = null;
            cam = scanner.camera1 as CameraSpinnaker;
            if (cam != null) SpinnakerHelper.SetExposure(cam.nodeMap, value);
            cam = scanner.camera2 as CameraSpinnaker;
            if (cam != null) SpinnakerHelper.SetExposure(cam.nodeMap, value);

            // The value is in milliseconds, the unit of scanExposure.
            scanner.scanExposure = value;
            // The total exposure is passed through GetValidExposure and the HDR offset is
            // re-derived from it. This keeps the HDR exposure valid after the base exposure
            // changes.
            scanner.hdrExposureSize = scanner.GetValidExposure(scanner.scanExposure + scanner.hdrExposureSize) -
                scanner.scanExposure;
            // Listeners are notified only after both exposure fields are updated.
            EngineHandler.CallScannerSettingChanged(scanner.scannerID);
        }
        /// <summary>
        /// <copydoc cref="ScannerSettings.setVideoMode" />
        /// </summary>
        protected override bool setVideoMode(string mode)
        {
            bool wasRunning = scanner.IsVideoRunning();
            try
            {
                if (wasRunning) scanner.StopVideo();

                bool retVal = true;
                // Attempt to set the video mode
                CameraSpinnaker cam = scanner.camera1 as CameraSpinnaker;
                // &= still evaluates the second camera after a failure, and the result is true
                // only if every present camera accepts the mode.
                if (cam != null) retVal &= SpinnakerHelper.SetVideoMode(cam.nodeMap, mode);
                cam = scanner.camera2 as CameraSpinnaker;
                if (cam != null) retVal &= SpinnakerHelper.SetVideoMode(cam.nodeMap, mode);

                return retVal;
            }
            catch (Exception) // Likely a Video Mode mismatch
            {
                // A thrown exception reports false, and the finally block still restarts the
                // video.
                return false;
            }
            finally
            {
                if (wasRunning) scanner.StartVideo();
            }
        }
    }
}
