/*
 * Lets the user view and change a Spinnaker camera's exposure, video mode and pixel format by
 * reading and writing GenApi nodes in the camera's node map. Showing the form, or a camera-change
 * event from the scanner, runs UpdateUI, which refreshes every control and records the baseline
 * values that Cancel writes back. Exposure is edited in two linked controls: a spin editor in
 * milliseconds and a track bar in thousandths of a millisecond. Each handler writes the camera and
 * then re-reads it, so both controls end up showing the value the camera accepted. The shared
 * ignoreEvents flag stops handlers from writing back to the camera while the code itself is
 * setting control values.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AdvanceEngine;
using Common;
using Common.Resources;
using System.Runtime.Remoting.Messaging;
using CommonUI;
using DevExpress.XtraEditors.Controls;
using AdvanceUI.Properties;

namespace AdvanceUI
{
    public partial class SpinnakerSettings : IconnedForm
    {
        /// <summary>
        /// Converts between the spin editor's value and the track bar's integer position. For
        /// example, 16.667 ms becomes position 16667, and dividing that position by this constant
        /// gives the value back.
        /// </summary>
        protected const double ExposureMultiplier = 1000;

        /// <summary>
        /// The constructor subscribes this form to the scanner's events, and the Disposed handler
        /// removes those subscriptions.
        /// </summary>
        protected readonly AdvanceScanner scanner;
        internal CameraSpinnaker camera;

        // Saved variables
        protected double m_OldShutterTime;

        /// <summary>
        /// String values captured by UpdateUI. RestoreOldSettings writes them back and skips any
        /// that are null, which happens when the camera has no such node.
        /// </summary>
        private string m_OldVideoModeValue;
        private string m_OldPixelFormatValue;

        /// <summary>
        /// The node objects are kept only so UpdateUI can derive the baseline strings above from
        /// them.
        /// </summary>
        protected SpinnakerNET.GenApi.IEnum m_OldVideoMode;
        protected SpinnakerNET.GenApi.IEnum m_OldPixelFormat;        

        /// <summary>
        /// While this is true, every value-changed handler returns at once. Each place that sets it
        /// clears it again in a finally block, so an exception cannot leave the handlers switched
        /// off.
        /// </summary>
        protected bool ignoreEvents;

        /// <summary>
        /// Builds only the designer controls. The internal constructor chains to it.
        /// </summary>
        private SpinnakerSettings()
        {
            InitializeComponent();
        }

        internal SpinnakerSettings(AdvanceScanner _scanner, CameraSpinnaker _camera)
            : this()
        {
            scanner = _scanner;
            camera = _camera;

            // The form is hidden rather than closed, so it is refreshed each time it is shown
            // again.
            VisibleChanged += delegate(object o, EventArgs e)
            {
                if (Visible)
                    UpdateUI();
            };
            Disposed += SpinnakerSettings_Disposed;

            // Camera events from the scanner trigger a refresh of the display.
            scanner.CameraExposureChanged += scanner_CameraExposureChanged;
            scanner.CameraChanged += scanner_CameraChanged;

            UIUtility.SetSuperTip(comboResolution, AdvanceUI.Properties.Resources.Frame_Rate, AdvanceUI.Properties.Resources.Frame_Rate_Text);
            UIUtility.SetSuperTip(comboPixelFormat, AdvanceUI.Properties.Resources.Pixel_Format, AdvanceUI.Properties.Resources.Pixel_Format_Text);
            UIUtility.SetSuperTip(comboVideoMode, AdvanceUI.Properties.Resources.Image_Resolution, AdvanceUI.Properties.Resources.Image_Resolution_Text);

        }

        void SpinnakerSettings_Disposed(object sender, EventArgs e)
        {
            scanner.CameraChanged -= scanner_CameraChanged;
            scanner.CameraExposureChanged -= scanner_CameraExposureChanged;
        }

        /// <summary>
        /// Runs only for this form's camera. Setting ignoreEvents keeps the redisplay from firing
        /// the exposure handlers, which would write the value back to the camera.
        /// </summary>
        void scanner_CameraExposureChanged(string camID)
        {
            if (camera == null || camera.cameraID != camID)
                return;

            ignoreEvents = true;

            UpdateShutterTimeDisplay();

            ignoreEvents = false;
        }

        /// <summary>
        /// Returns while the form is hidden, because the VisibleChanged refresh covers that case.
        /// Events from other scanners are ignored. UpdateUI is passed to
        /// EngineHandler.InvokeIfRequired instead of being called directly.
        /// </summary>
        void scanner_CameraChanged(string scannerID, int camID)
        {
            if (!Visible)
                return;
            if (scannerID != scanner.scannerID)
                return;

            EngineHandler.InvokeIfRequired(UpdateUI);
        }

        /// <summary>
        /// Only a user close is cancelled and turned into Hide, so the instance and its baselines
        /// remain for the next time the form is shown. A Close() call made from code also reports
        /// UserClosing, so the Close calls after Apply and Cancel hide the form too.
        /// </summary>
        void PTGreySettings_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// Returns without touching any control when there is no camera or it is disconnected. The
        /// populate calls run with ignoreEvents set, so changing the combo boxes does not fire the
        /// handlers that would write modes to the camera.
        /// </summary>
        protected virtual void UpdateUI()
        {
            if (camera == null || camera.camera == null)
                return;

            if (!camera.IsConnected())
                return;

            ignoreEvents = true;
            try
            {
                this.Text = camera.alias;
				
				UpdateTemperatureUI();

                UpdateShutterTimeDisplay();

                // Baseline for Cancel, taken after the display has been refreshed from the camera,
                // so it uses the clamped editor value in milliseconds.
                m_OldShutterTime = (double)spinEditShutterTime.Value;
                 
				// Get Camera Properties
                m_OldVideoMode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("VideoMode");
                m_OldPixelFormat = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("PixelFormat");
                // The string form of each node is taken as its current value and later assigned
                // back to Value by RestoreOldSettings.
                m_OldVideoModeValue = m_OldVideoMode != null ? m_OldVideoMode.ToString() : null;
                m_OldPixelFormatValue = m_OldPixelFormat != null ? m_OldPixelFormat.ToString() : null;

                populateVideoMode();
                populatePixelFormats();
                populateResolution();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// The item list is cleared, so this combo offers no choices. It only shows the Width and
        /// Height nodes joined by "x".
        /// </summary>
        private void populateResolution()
        {
            comboResolution.Properties.Items.Clear();
            if (!camera.IsConnected())
            {
                comboResolution.Text = Common.Resources.Messages.UI_Unknown;
                return;
            }

            SpinnakerNET.GenApi.IInteger wNode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IInteger>("Width");
            SpinnakerNET.GenApi.IInteger hNode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IInteger>("Height");
            comboResolution.Text = wNode + "x" + hNode;
        }

        /// <summary>
        /// Symbolics gives the names of the enum entries, which become the choices. Text shows the
        /// node's current value.
        /// </summary>
        private void populatePixelFormats()
        {
            comboPixelFormat.Properties.Items.Clear();
            if (!camera.IsConnected())
            {
                comboPixelFormat.Text = Common.Resources.Messages.UI_Unknown;
                return;
            }
            
            SpinnakerNET.GenApi.IEnum pixelFormatNode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("PixelFormat");

            string[] formats = pixelFormatNode.Symbolics;
            comboPixelFormat.Text = pixelFormatNode.ToString();

            for (int i = 0; i < formats.Length; i++)
            {
                comboPixelFormat.Properties.Items.Add(formats[i]);
            }
        }

        private void populateVideoMode()
        {
            comboVideoMode.Properties.Items.Clear();
            if (!camera.IsConnected())
            {
                comboVideoMode.Text = Common.Resources.Messages.UI_Unknown;
                return;
            }

            SpinnakerNET.GenApi.IEnum videoModeNode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("VideoMode");

            // If the camera has no VideoMode node, the combo is disabled and left empty. The
            // baseline string for it is null in that case, so RestoreOldSettings skips it as well.
            if (videoModeNode == null)
            {
                comboVideoMode.Enabled = false;
                return;
            }

            string[] modes = videoModeNode.Symbolics;
            comboVideoMode.Text = videoModeNode.ToString();

            for (int i = 0; i < modes.Length; i++)
            {
                comboVideoMode.Properties.Items.Add(modes[i]);
            }
        }

        /// <summary>
        /// Gets min, max and the current exposure from SpinnakerHelper.GetExposureInfo. If that
        /// returns false, every control keeps its old range and value.
        /// </summary>
        private void UpdateShutterTimeDisplay()
        {
            if (camera == null || camera.camera == null)
                return;

            double min, max, value;
            if (!SpinnakerHelper.GetExposureInfo(camera.nodeMap, out min, out max, out value))
                return;

            // Info Labels
            labelShutterMin.Text = min.ToString("0.000") + Common.Resources.Messages.Unit_Millisecond;
            labelShutterMax.Text = max.ToString("0.000") + Common.Resources.Messages.Unit_Millisecond;

            // Fix for Exponent Overflow
            if (min > max) min = max;

            Utility.Clamp(min, ref value, max);

            spinEditShutterTime.Properties.MinValue = (decimal)min;
            spinEditShutterTime.Properties.MaxValue = (decimal)max;
            // Each spin step is one tenth of the range, but at least 1. For example, a range of
            // 0.02 to 30 gives a step of 2.998, and a range of 0.02 to 5 gives 0.498, so the step
            // becomes 1.
            spinEditShutterTime.Properties.Increment = (decimal)Math.Max(1, (max - min) / 10);

            spinEditShutterTime.Value = (decimal)value;


            // For trackbar, the range is the value multiplied by 1000.
            double minTrack = min * ExposureMultiplier;
            trackBarShutterTime.Properties.Minimum = (int)minTrack;

            double maxTrack = max * ExposureMultiplier;
            trackBarShutterTime.Properties.Maximum = (int)maxTrack;

            // Worked example for a range of 0.02 to 30 ms: the track range is 20 to 30000,
            // LargeChange is 29980/5 = 5996, and SmallChange and TickFrequency are 299 after
            // truncation. A range narrower than 100 positions falls back to 1.
            double large = (maxTrack - minTrack) / 5;
            trackBarShutterTime.Properties.LargeChange = Math.Max(1, (int)large);

            double small = (maxTrack - minTrack) / 100;
            trackBarShutterTime.Properties.SmallChange = Math.Max(1, (int)small);
            trackBarShutterTime.Properties.TickFrequency = trackBarShutterTime.Properties.SmallChange;

            double trackBarPosition = value * ExposureMultiplier;

            // The position is truncated, not rounded. For example, 16.6674 ms becomes 16667.4,
            // which is stored as 16667.
            trackBarShutterTime.Value = (int)trackBarPosition;
        }

        /// <summary>
        /// Changes are already live on the camera at this point. Apply saves them on the camera,
        /// and Close then hides the form.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            Apply();
            this.Close();
        }

        protected virtual void Apply()
        {
            if (camera != null)
                camera.SaveSettings();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Cancel();
            this.Close();
        }

        /// <summary>
        /// The exposure is restored without stopping the stream. Video mode and pixel format are
        /// restored only while the stream is stopped, and the stream is restarted in the finally
        /// block even if the restore throws.
        /// </summary>
        protected virtual void Cancel()
        {
            if (camera != null && camera.camera != null)
            {
                setShutterTime(m_OldShutterTime);

                // Apply to camera
                bool isRunning = camera.IsVideoRunning();
                try
                {
                    if (isRunning)
                        camera.StopVideo();
	         
                    RestoreOldSettings(camera);
                }
                finally
                {
                    if (isRunning)
                        camera.StartVideo();
                }
            }
        }

        /// <summary>
        /// Takes the camera as a parameter instead of using the field. It writes the strings
        /// captured by the last UpdateUI, video mode first and then pixel format.
        /// </summary>
        internal void RestoreOldSettings(CameraSpinnaker c)
        {
            if (c == null)
                return;

            // Get camera properties
            SpinnakerNET.GenApi.IEnum videoModeNode = c.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("VideoMode");
            if (videoModeNode != null && m_OldVideoModeValue != null)
            {
                videoModeNode.Value = m_OldVideoModeValue;
            }

            SpinnakerNET.GenApi.IEnum pixelFormatNode = c.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("PixelFormat");
            if (pixelFormatNode != null && m_OldPixelFormatValue != null)
            {
                pixelFormatNode.Value = m_OldPixelFormatValue;
            }
        }

        /// <summary>
        /// The value uses the spin editor's unit, not the track bar's scaled integer. Nothing
        /// happens when there is no camera.
        /// </summary>
        protected virtual void setShutterTime(double value)
        {
            if (camera == null || camera.camera == null)
                return;

            SpinnakerHelper.SetExposure(camera.nodeMap, value);
        }

        /// <summary>
        /// The stream is stopped while the VideoMode node is written. The return inside the catch
        /// still runs the finally block, so video restarts on both success and failure. Returns
        /// false when there is no camera or the write throws.
        /// </summary>
        protected virtual bool setVideoMode(string mode)
        {
            if (camera == null)
                return false;

            bool wasRunning = camera.IsVideoRunning();
            if (wasRunning)
                camera.StopVideo();

            try
            {
                try
                {
                    SpinnakerNET.GenApi.IEnum videoModeEnum = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("VideoMode");
                    videoModeEnum.Value = mode;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            finally
            {
                if (wasRunning)
                    camera.StartVideo();
            }

            return true;
        }

        /// <summary>
        /// Works like setVideoMode but for the PixelFormat node, including the stop and restart of
        /// the stream and the false result on a failed write.
        /// </summary>
        protected virtual bool setPixelFormat(string format)
        {
            if (camera == null)
                return false;

            bool wasRunning = camera.IsVideoRunning();
            if (wasRunning)
                camera.StopVideo();

            try
            {
                try
                {
                    SpinnakerNET.GenApi.IEnum pixelFormatNode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IEnum>("PixelFormat");
                    pixelFormatNode.Value = format;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            finally
            {
                if (wasRunning)
                    camera.StartVideo();
            }
            return true;
        }
            

        /// <summary>
        /// Divides the position to get the editor unit, for example 16667 gives 16.667, and writes
        /// it to the camera. The display is then re-read so both controls show what the camera
        /// accepted. The flag keeps that re-read from re-entering this handler or the spin handler.
        /// </summary>
        private void trackBarShutterTime_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            try
            {
                ignoreEvents = true;

                setShutterTime(trackBarShutterTime.Value / ExposureMultiplier);

                UpdateShutterTimeDisplay();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Works like the track bar handler but passes the spin value straight through without
        /// scaling.
        /// </summary>
        private void spinEditShutterTime_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            try
            {
                ignoreEvents = true;

                setShutterTime((double)spinEditShutterTime.Value);

                UpdateShutterTimeDisplay();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// On a calibrated scanner the user is asked first. Answering No cancels the edit, and Yes
        /// deletes the calibration and announces the deletion. In every path that gets this far,
        /// the edit itself is cancelled at the end, so the typed resolution is never kept.
        /// </summary>
        private void comboResolution_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // If we're in the middle of updating the UI, don't do anything or cause
            // a feedback loop.
            if (ignoreEvents)
                return;
            if (camera == null || camera.camera == null)
                return;

            // User has changed Frame rate, and will need to reset the scanner if it's calibrated
            if (scanner.IsCalibrated())
            {
                DialogResult result = LORBELIXMsg.ShowYesNo(Messages.CalibrationDeletePrompt);
                if (result != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }

                scanner.DeleteCalibration();
                EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Deleted, scanner.scannerID);
            }

            try
            {
                ignoreEvents = true;
                populateVideoMode();
            }
            finally
            {
                ignoreEvents = false;
            }

            e.Cancel = true;
        }

        /// <summary>
        /// The result of setPixelFormat is not checked. Repopulating resets Text to the value the
        /// camera reports, so a rejected format leaves the previous one on display.
        /// </summary>
        private void comboPixelFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            if (camera == null || camera.camera == null)
                return;

            string format = comboPixelFormat.SelectedItem.ToString();
            setPixelFormat(format);
            try
            {
                ignoreEvents = true;
                populatePixelFormats();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// enable is set to true before the value is read, so any exception from a missing node or
        /// a failed read is caught and the label is hidden. For example, 45 °C becomes 45 * 9 / 5 +
        /// 32 = 113 °F.
        /// </summary>
        private void UpdateTemperatureUI()
        {
            bool enable = false;
			
			try
			{
				if (camera == null)
					return;
                SpinnakerNET.GenApi.IFloat deviceTempNode = camera.nodeMap.GetNode<SpinnakerNET.GenApi.IFloat>("DeviceTemperature");
                enable = true;

                double celsius = deviceTempNode.Value;
                double farenheit = (celsius * 9 / 5) + 32;

                labelTemperature.Text = String.Format(Messages.Cameras_TemperatureDisplay, celsius, farenheit);
            }
			catch
			{
				// Ignore any errors, just don't show the temperature.
				enable = false;
			}
			finally
			{
				labelTemperature.Visible = enable;
			}
        }

        /// <summary>
        /// After the mode is written, resolution is refreshed as well as the mode list, because it
        /// is read again from the Width and Height nodes.
        /// </summary>
        private void comboVideoMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;

            if (camera == null || camera.camera == null)
                return;

            string mode = comboVideoMode.SelectedItem.ToString();
            setVideoMode(mode);
            try
            {
                ignoreEvents = true;
                populateVideoMode();
                populateResolution();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip controller, and then
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
