/*
 * Provides a topmost settings window for one TB2 camera that reads and writes shutter time and
 * white balance through TB2Manager, using the camera's numeric serial. Each time the form becomes
 * visible, UpdateUI refreshes the controls from the camera and stores the shutter time and white
 * balance that Cancel later restores. Edits are sent to the camera as soon as a control changes,
 * so Apply has nothing left to send. The shared ignoreEvents flag is raised whenever code writes
 * into the controls, so their change handlers don't send those values back to the camera. When the
 * user closes the window, it is hidden instead of disposed, and scanner events keep it current.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AdvanceEngine;
using CommonUI;
using Common;
using DevExpress.XtraEditors;
using Common.Resources;
using PluggableScannerBaseUI;

namespace AdvanceUI
{
    public partial class TB2Settings : IconnedForm
    {

        /// <summary>
        /// The track bar only holds integers, so the spin edit's value is multiplied by this to get
        /// track bar units, and the track bar's value is divided by it to get back. For example,
        /// 16.667 becomes 16667.
        /// </summary>
        protected const double ExposureMultiplier = 1000.0;

        protected readonly AdvanceScanner scanner;
        /// <summary>
        /// Camera settings that will be restored on cancel.
        /// </summary>
        protected double m_OldShutterTime;
        protected string m_OldPixelFormat;
        protected double m_OldFrameRate;
        protected Size m_OldResolution;
        /// <summary>
        /// Handlers that react to edits return early while this is true, so a refresh written by
        /// code does not go back to the camera or trigger another refresh.
        /// </summary>
        protected bool ignoreEvents = false;
        internal CameraTB2 camera;



        #region Constructors
        /// <summary>
        /// Only builds the designer controls; the internal constructor chains to this one before it
        /// wires up the scanner and camera.
        /// </summary>
        private TB2Settings() : base()
        {
            InitializeComponent();
        }
      
        /// <summary>
        /// Scanner subscriptions made here are released in Settings_Disposed; without that, the
        /// scanner would keep calling a disposed form.
        /// </summary>
        internal TB2Settings(AdvanceScanner _scanner, CameraTB2 _camera)
            : this()
        {
            scanner = _scanner;
            camera = _camera;

            //Update the UI whenever the form becomes visible
            this.VisibleChanged += new EventHandler((object o, EventArgs e) =>
            {
                // Running this on every show refreshes the Cancel snapshot each time, so Cancel
                // reverts only to the state at the most recent show.
                if (this.Visible) UpdateUI();
            });

            //When the parent form closes, we want to dispose of the children
            //as this parent form was the last to hold a reference to it.
            this.Disposed += Settings_Disposed;

            //Subscribe to events that are meaningful for updating the UI.
            //Most of the time you'll end up unsubscribing from these in the dispose.
            //Otherwise they'll stay and take up memory.
            scanner.CameraExposureChanged += scanner_CameraExposureChanged;
            scanner.CameraChanged += scanner_CameraChanged;
        }
        void Settings_Disposed(object sender, EventArgs e)
        {
            scanner.CameraChanged -= scanner_CameraChanged;
            scanner.CameraExposureChanged -= scanner_CameraExposureChanged;
        }

        /// <summary>
        /// Ignores exposure changes for other cameras. When called off the UI thread, it queues
        /// itself again on the UI thread and returns, so the controls are only touched on the
        /// thread that owns them.
        /// </summary>
        void scanner_CameraExposureChanged(string camID)
        {
            if (camera == null || camera.cameraID != camID) return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => scanner_CameraExposureChanged(camID)));
                return;
            }

            ignoreEvents = true;
            UpdateShutterTimeDisplay();
            ignoreEvents = false;
        }
        /// <summary>
        /// Ignored while hidden, because the next show runs UpdateUI anyway. Also ignored for other
        /// scanners.
        /// </summary>
        void scanner_CameraChanged(string scannerID, int camID)
        {
            if (!Visible) return;
            if (scannerID != scanner.scannerID) return;
            EngineHandler.InvokeIfRequired(UpdateUI);
        }
        #endregion

        private void Settings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are turned into a hide, so the form stays alive for
            // reuse. Other close reasons proceed normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                //Cancel the X press. We want it in the background.
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// Update visuals UI on the form with latest camera setup.
        /// These needs Invoke as it may be called from engines thread.
        /// </summary>
        protected virtual void UpdateUI()
        {
            if (camera == null) return;

            ignoreEvents = true;
            try
            {
                Text = camera.alias;
                // This runs before the snapshot so that m_OldShutterTime takes the range-limited
                // value just read from the camera. If the read fails, the spin edit keeps its
                // previous value, and that value becomes the snapshot.
                UpdateShutterTimeDisplay();

                //Update camera settings that will be restored on cancel.
                m_OldShutterTime = (double)spinEditShutterTime.Value;

                populateResolutions();
                // Monochrome cameras get a disabled white balance group and no new snapshot, so
                // m_OldWhiteBalance keeps its earlier value, which starts as all zeros.
                groupWhiteBalance.Enabled = camera.IsColor();
                if (groupWhiteBalance.Enabled)
                {
                    m_OldWhiteBalance = UpdateWhiteBalance();
                }
            }
            finally
            {
                // In a finally block so that an exception during the refresh can't leave the edit
                // handlers switched off for good.
                ignoreEvents = false;
            }
        }
        void populateResolutions()
        {
            // The serial must be numeric, because int.Parse throws otherwise. If the lookup fails
            // or returns a zero dimension, the text box keeps whatever it showed before.
            if (camera == null || string.IsNullOrWhiteSpace(camera.serial))
                return;
            if (camera == null)
            {
                textEditResolution.Text = Common.Resources.Messages.UI_Unknown;
                return;
            }

            Size currentResolution = new Size();
            int serial = int.Parse(camera.serial);
            if (!TB2Manager.GetCameraResolution(serial, out currentResolution))
                return;
            if (currentResolution.Height != 0 && currentResolution.Width != 0)
            {
                // A 1920 by 1080 resolution is shown as "1920x1080".
                string resString = currentResolution.Width + "x" + currentResolution.Height;
                textEditResolution.Text = resString;
            }
        }

        private void UpdateShutterTimeDisplay()
        {

            if (camera == null || string.IsNullOrWhiteSpace(camera.serial))
                return;
            int serial = int.Parse(camera.serial);
            double minValue, maxValue, value;
            if (!TB2Manager.GetExposureInfo(serial, out minValue, out maxValue, out value))
                return;

            // The labels show the camera's raw limits. The swap guard below only affects the
            // controls.
            labelShutterMin.Text = minValue.ToString("0.000") + Common.Resources.Messages.Unit_Millisecond;
            labelShutterMax.Text = maxValue.ToString("0.000") + Common.Resources.Messages.Unit_Millisecond;

            // If the camera reports min above max, the range collapses to the single max value, so
            // the spin edit still gets a valid range.
            if (minValue > maxValue) minValue = maxValue;

            //Clamp the UI value to the UI that the UI supports
            Utility.Clamp(minValue, ref value, maxValue);

            //Update the ui
            spinEditShutterTime.Properties.MinValue = (decimal)minValue;
            spinEditShutterTime.Properties.MaxValue = (decimal)maxValue;
            // The step is a tenth of the range but never below 1. A range of 0.01 to 33 gives a
            // step of 3.299, while 0.01 to 5 gives 1.
            spinEditShutterTime.Properties.Increment = (decimal)Math.Max(1, (maxValue - minValue) / 10.0);
            spinEditShutterTime.Value = (decimal)value;

            // Milliseconds * Multiplier
            // 166.667 ms * 1000 = 166667.0
            double lowerBound = minValue * ExposureMultiplier;
            // The bounds are the values times 1000, truncated. For a range of 0.034 to 500, that
            // gives 34 to 500000.
            trackBarShutterTime.Properties.Minimum = (int)lowerBound;
            double upperBound = maxValue * ExposureMultiplier;
            trackBarShutterTime.Properties.Maximum = (int)upperBound;
            // Update the large incremental value to about every 20%
            double largeSize = (upperBound - lowerBound) / 5.0;
            // With 34 to 500000, the large step is 99993 and the small step and tick spacing are
            // 4999. Math.Max keeps both steps at least 1 when the range is narrower than 5 or 100
            // units.
            trackBarShutterTime.Properties.LargeChange = Math.Max(1, (int)largeSize);
            // Update the small incremental value to about every 2%
            double smallSize = (upperBound - lowerBound) / 100.0;
            trackBarShutterTime.Properties.SmallChange = Math.Max(1, (int)smallSize);
            // Update the steps to be in sync with the small incremental
            trackBarShutterTime.Properties.TickFrequency = trackBarShutterTime.Properties.SmallChange;

            double ledgerValue = value * ExposureMultiplier;
            // Truncation means 16.6667 becomes 16666, so the bar can sit just below the spin
            // edit's value.
            trackBarShutterTime.Value = (int)ledgerValue;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // In this class Apply does nothing, because edits were already sent; subclasses can
            // override it.
            this.Apply();
            this.Close();
        }
        protected virtual void Apply()
        {
            //Do nothing, the UI is auto applying other changes
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Cancel();
            this.Close();
        }
        /// <summary>
        /// Shutter time is restored first, while video may still be running. White balance is
        /// restored with video stopped, and video restarts in the finally block even if the restore
        /// throws, but only if it was running before.
        /// </summary>
        protected virtual void Cancel()
        {
            if (camera != null && !string.IsNullOrWhiteSpace(camera.serial))
            {
                // Revert to the old values
                setShutterTime(this.m_OldShutterTime);
                bool cameraStarted = camera.IsVideoRunning();
                try
                {
                    if (cameraStarted)
                        camera.StopVideo();

                    RestoreOldSettings(camera);
                }
                finally
                {
                    if (cameraStarted)
                    {
                        camera.StartVideo();
                    }
                }
            }
        }
       /// <summary>
       /// The parameter c is only checked for null; the serial comes from the camera field. An
       /// all-zero snapshot counts as "nothing recorded" and skips the write.
       /// </summary>
       internal void RestoreOldSettings(CameraTB2 c)
        {
            if (c == null)
                return;
            int serial = int.Parse(camera.serial);
            
                if (m_OldWhiteBalance.red != 0
            || m_OldWhiteBalance.green != 0
            || m_OldWhiteBalance.blue != 0)
                TB2Manager.SetWhiteBalance(serial, m_OldWhiteBalance.red, m_OldWhiteBalance.green, m_OldWhiteBalance.blue);
        }

        /// <summary>
        /// Virtual so that subclasses can route the exposure elsewhere. Without a serial it does
        /// nothing.
        /// </summary>
        protected virtual void setShutterTime(double value)
        {
            if (camera == null || string.IsNullOrWhiteSpace(camera.serial))
                return;

            int serial = int.Parse(camera.serial);
            TB2Manager.SetExposure(serial, value);
        }
        
        private void trackBarShutterTime_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            try
            {
                ignoreEvents = true;
                // A track bar value of 16667 is sent as 16.667. The display is then re-read, so
                // both controls show the value the camera accepted. Because ignoreEvents is
                // raised, those writes don't re-enter this handler or the spin edit's.
                setShutterTime(this.trackBarShutterTime.Value / ExposureMultiplier);
                UpdateShutterTimeDisplay();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        private void spinEditShutterTime_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;

            try
            {
                ignoreEvents = true;
                // Same round trip as the track bar handler, but the spin edit's value is already
                // in display units, so no division is needed.
                setShutterTime((double)this.spinEditShutterTime.Value);
                UpdateShutterTimeDisplay();
            }
            finally
            {
                ignoreEvents = false;
            }
        }
      
        private void comboResolution_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            e.Cancel = true;
        }

        private void comboPixelFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        void UpdateTemperatureUI()
        {

        }

        /// <summary>
        /// Holds the red, green and blue values exactly as TB2Manager reports and accepts them.
        /// </summary>
        protected struct WhiteBalance
        {
            internal double red;
            internal double green;
            internal double blue;
        }
        /// <summary>
        /// Its default of all zeros is what RestoreOldSettings treats as no snapshot.
        /// </summary>
        protected TB2Settings.WhiteBalance m_OldWhiteBalance = new WhiteBalance();


        /// <summary>
        /// Returns all zeros for a monochrome camera without touching the spin edits. Otherwise it
        /// reads the camera's values and writes them into the three spin edits, with events
        /// suppressed so spinWB_EditValueChanged does not send them back.
        /// </summary>
        TB2Settings.WhiteBalance UpdateWhiteBalance()
        {
            TB2Settings.WhiteBalance wb = new TB2Settings.WhiteBalance();
            if (!camera.IsColor()) return wb;

            int serial = int.Parse(camera.serial);
            double R=0.0, G=0.0, B=0.0;
            AdvanceEngine.TB2Manager.GetWhiteBalance(serial, out R, out G, out B);
            ignoreEvents = true;
            wb.red = R;
            this.spinRed.EditValue = wb.red;
            wb.green = G;
            this.spinGreen.EditValue = wb.green;
            wb.blue = B;
            this.spinBlue.EditValue = wb.blue;
            ignoreEvents = false;
            return wb;
        }

        private void buttonCalculateWB_Click(object sender, EventArgs e)
        {
            if (camera == null || !camera.IsColor())
                return;

           // The spin edit refresh is queued with BeginInvoke, so it runs after this click handler
           // returns. The snapshot is not updated, so Cancel also reverts a calculated balance.
           if(scanner.CalculateWhiteBalance())
            this.BeginInvoke(new Action(() =>
            {
                this.UpdateWhiteBalance();
            }));

            }

        /// <summary>
        /// Shared by all three spin edits. Each edit sends the current red, green and blue values
        /// together, each limited to 1023 and stepped by 0.1 in the designer.
        /// </summary>
        private void spinWB_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;

            var r = (double)spinRed.Value;
            var g = (double)spinGreen.Value;
            var b = (double)spinBlue.Value;

            setWhiteBalance(r, g, b);
        }

        /// <summary>
        /// Virtual hook that sends the three values for the camera's serial.
        /// </summary>
        protected virtual void setWhiteBalance(double red, double green, double blue)
        {

            int serial = int.Parse(camera.serial);
            AdvanceEngine.TB2Manager.SetWhiteBalance(serial, red, green, blue);
        }

        private void checkBox_AutoWB_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on every toggle, including changes made by code, because this handler does not
            // check ignoreEvents.
            int serial = int.Parse(camera.serial);
            bool isOn = this.checkBox_AutoWB.Checked;
            AdvanceEngine.TB2Manager.AutoWhiteBalance(serial);
        }
    }
}
