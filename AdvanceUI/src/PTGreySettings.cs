/*
 * Shows a FlyCapture2 camera's shutter time, video mode, frame rate, Format7 pixel format and
 * white balance, and writes each edit to the camera at once, stopping and restarting video around
 * mode and format changes. Each time the window becomes visible, UpdateUI takes a snapshot of the
 * camera's current values into the m_Old fields. Cancel writes that snapshot back, while Apply
 * only asks the camera to save what is already set. The ignoreEvents flag is raised whenever code
 * rather than the user changes a control, so the change handlers never send those values back to
 * the camera. Exposure changes reported by the scanner refresh only the shutter display.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AdvanceEngine;
using Common;
using Common.Resources;
using CommonUI;
using DevExpress.XtraEditors;
using FC2NET = FlyCapture2Managed;

namespace AdvanceUI
{
    /// <summary>
    /// Settings window of a FlyCapture2 (PTGrey) camera, beside SpinnakerSettings, BaslerSettings and TB2Settings:
    /// shutter time, video mode and frame rate, Format7 pixel format and, on colour cameras, white balance.
    /// Apply saves them in the camera, Cancel restores the values read when the window was shown.
    /// </summary>
    public class PTGreySettings : IconnedForm
    {
        /// <summary>
        /// Used only to follow CameraExposureChanged; the subscription is removed when the form is
        /// disposed.
        /// </summary>
        protected readonly AdvanceScanner scanner;
        /// <summary>
        /// Camera edited by this window; its inner camera member receives the direct FlyCapture2
        /// calls.
        /// </summary>
        internal CameraPTGrey camera;

        // Saved variables
        protected double m_OldShutterTime;
        /// <summary>
        /// Snapshot filled by UpdateUI each time the window is shown and read back by Cancel and
        /// RestoreOldSettings; nothing else writes these fields.
        /// </summary>
        protected FC2NET.VideoMode m_OldVideoMode;
        protected FC2NET.FrameRate m_OldFrameRate;
        /// <summary>
        /// Allocated up front because GetFormat7Configuration fills the object it is given rather
        /// than returning a new one.
        /// </summary>
        protected FC2NET.Format7ImageSettings m_OldFormat7 = new FC2NET.Format7ImageSettings();
        protected float m_OldFormat7Speed;
        /// <summary>
        /// White balance as read by PTGreyHelper.GetWhiteBalance; it is restored only on colour
        /// cameras.
        /// </summary>
        protected uint m_OldRed, m_OldBlue;

        /// <summary>
        /// True while code sets control values. Every change handler returns at once while it is
        /// set, so programmatic updates never reach the camera and cannot re-enter the handlers.
        /// </summary>
        protected bool ignoreEvents;

        private readonly SpinEdit spinEditShutterTime = new SpinEdit();
        private readonly LabelControl labelShutterRange = new LabelControl();
        private readonly ComboBoxEdit comboVideoMode = new ComboBoxEdit();
        private readonly ComboBoxEdit comboFrameRate = new ComboBoxEdit();
        private readonly ComboBoxEdit comboPixelFormat = new ComboBoxEdit();
        private readonly SpinEdit spinRed = new SpinEdit();
        private readonly SpinEdit spinBlue = new SpinEdit();
        private readonly SimpleButton buttonApply = new SimpleButton { Text = "Apply" };
        private readonly SimpleButton buttonCancel = new SimpleButton { Text = "Cancel" };

        internal PTGreySettings(AdvanceScanner _scanner, CameraPTGrey _camera)
        {
            scanner = _scanner;
            camera = _camera;
            InitializeComponent();

            // Read again each time the window is shown, so Cancel restores the state at opening.
            VisibleChanged += (o, e) => { if (Visible) UpdateUI(); };
            // Closing by the user only hides the window, so it can be shown again.
            FormClosing += (o, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
            Disposed += (o, e) => scanner.CameraExposureChanged -= scanner_CameraExposureChanged;
            // Subscribed after InitializeComponent so the handler never runs before the spin edit
            // and label exist.
            scanner.CameraExposureChanged += scanner_CameraExposureChanged;
        }

        /// <summary>
        /// Places the seven label and editor rows 28 pixels apart, with editors at y = 8 + 28·i, so
        /// row 6 lands at y = 176 and the buttons at y = 206 stay clear. The shutter range label
        /// fills the second row's editor slot under an empty caption. The combos accept only listed
        /// items, which Enum.Parse in the handlers relies on. The frame rate combo shares the video
        /// mode handler because both values are sent in one call.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "PTGrey";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 240);
            var rows = new[] {
                new { Label = "Shutter time (ms)", Edit = (Control)spinEditShutterTime },
                new { Label = "", Edit = (Control)labelShutterRange },
                new { Label = "Video mode", Edit = (Control)comboVideoMode },
                new { Label = "Frame rate", Edit = (Control)comboFrameRate },
                new { Label = "Pixel format", Edit = (Control)comboPixelFormat },
                new { Label = "White balance red", Edit = (Control)spinRed },
                new { Label = "White balance blue", Edit = (Control)spinBlue } };
            for (int i = 0; i < rows.Length; i++)
            {
                Controls.Add(new LabelControl { Text = rows[i].Label, Location = new Point(8, 10 + 28 * i), Size = new Size(110, 20) });
                rows[i].Edit.Location = new Point(120, 8 + 28 * i);
                rows[i].Edit.Size = new Size(200, 20);
                Controls.Add(rows[i].Edit);
            }
            spinEditShutterTime.Name = "spinEditShutterTime";
            comboVideoMode.Name = "comboVideoMode";
            comboFrameRate.Name = "comboFrameRate";
            comboPixelFormat.Name = "comboPixelFormat";
            spinRed.Name = "spinRed";
            spinBlue.Name = "spinBlue";
            foreach (ComboBoxEdit combo in new[] { comboVideoMode, comboFrameRate, comboPixelFormat })
                combo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            spinRed.Properties.MaxValue = spinBlue.Properties.MaxValue = 0xfff;
            buttonApply.SetBounds(160, 206, 75, 26);
            buttonCancel.SetBounds(245, 206, 75, 26);
            Controls.Add(buttonApply);
            Controls.Add(buttonCancel);

            spinEditShutterTime.EditValueChanged += spinEditShutterTime_EditValueChanged;
            comboVideoMode.SelectedIndexChanged += comboVideoMode_SelectedIndexChanged;
            comboFrameRate.SelectedIndexChanged += comboVideoMode_SelectedIndexChanged;
            comboPixelFormat.SelectedIndexChanged += comboPixelFormat_SelectedIndexChanged;
            spinRed.EditValueChanged += spinWB_EditValueChanged;
            spinBlue.EditValueChanged += spinWB_EditValueChanged;
            buttonApply.Click += (o, e) => { Apply(); Close(); };
            buttonCancel.Click += (o, e) => { Cancel(); Close(); };
        }

        /// <summary>
        /// Refreshes only the shutter controls, and only for events naming this window's camera;
        /// ignoreEvents keeps the refreshed spin value from being written back as an edit.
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
        /// Does nothing for a missing or disconnected camera, which leaves the previous snapshot in
        /// place. The shutter snapshot is read from the spin edit after the display refresh, so it
        /// is the clamped value shown rather than a raw camera reading.
        /// </summary>
        protected virtual void UpdateUI()
        {
            if (camera == null || !camera.IsConnected())
                return;

            ignoreEvents = true;
            try
            {
                Text = camera.alias;
                UpdateShutterTimeDisplay();
                m_OldShutterTime = (double)spinEditShutterTime.Value;

                // Mode, rate and Format7 settings are read even when the camera is not in Format7
                // mode; RestoreOldSettings writes the Format7 part back only when the saved mode
                // is Format7.
                camera.camera.GetVideoModeAndFrameRate(ref m_OldVideoMode, ref m_OldFrameRate);
                // The packet size is read but not kept; restoring uses only the settings object
                // and the speed.
                uint packetSize = 0;
                camera.camera.GetFormat7Configuration(m_OldFormat7, ref packetSize, ref m_OldFormat7Speed);
                PTGreyHelper.GetWhiteBalance(camera, out m_OldRed, out m_OldBlue);

                // Filled after the snapshot so the combos show the same state. The SelectedItem
                // assignments inside fire the change handlers, which ignoreEvents turns into
                // no-ops.
                populateVideoModes();
                spinRed.Enabled = spinBlue.Enabled = camera.IsColor();
                spinRed.Value = m_OldRed;
                spinBlue.Value = m_OldBlue;
            }
            finally
            {
                // Cleared in finally so an exception from a camera call does not leave every
                // handler disabled.
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Takes the range and current value from PTGreyHelper.GetExposureInfo and changes nothing
        /// when that reports false. The label shows the raw range. If the range is reversed, min is
        /// then lowered to max (min 0.5, max 0.3 gives 0.3 to 0.3), so MinValue never exceeds
        /// MaxValue. Value goes through Utility.Clamp with that range before it becomes the spin
        /// value.
        /// </summary>
        private void UpdateShutterTimeDisplay()
        {
            double min, max, value;
            if (camera == null || !PTGreyHelper.GetExposureInfo(camera.camera, out min, out max, out value))
                return;
            labelShutterRange.Text = min.ToString("0.000") + Messages.Unit_Millisecond + " - " + max.ToString("0.000") + Messages.Unit_Millisecond;
            if (min > max) min = max;
            Utility.Clamp(min, ref value, max);
            spinEditShutterTime.Properties.MinValue = (decimal)min;
            spinEditShutterTime.Properties.MaxValue = (decimal)max;
            // Setting Value fires EditValueChanged, so every caller raises ignoreEvents first.
            spinEditShutterTime.Value = (decimal)value;
        }

        /// <summary>
        /// Rebuilds all three combos from the camera's current state rather than from the user's
        /// choice, so after a refused change they show what the camera really uses.
        /// </summary>
        private void populateVideoModes()
        {
            // The enum count members are only starting values; the camera read overwrites both.
            FC2NET.VideoMode mode = FC2NET.VideoMode.NumberOfVideoModes;
            FC2NET.FrameRate rate = FC2NET.FrameRate.NumberOfFrameRates;
            camera.camera.GetVideoModeAndFrameRate(ref mode, ref rate);

            comboVideoMode.Properties.Items.Clear();
            // Every mode name except the count member is offered, whether or not the camera
            // supports it; a refused choice is caught in setCameraVideoModeAndFrameRate.
            comboVideoMode.Properties.Items.AddRange(Enum.GetNames(typeof(FC2NET.VideoMode)).Where(n => n != "NumberOfVideoModes").ToArray());
            comboVideoMode.SelectedItem = mode.ToString();
            comboFrameRate.Properties.Items.Clear();
            comboFrameRate.Properties.Items.AddRange(Enum.GetNames(typeof(FC2NET.FrameRate)).Where(n => n != "NumberOfFrameRates").ToArray());
            comboFrameRate.SelectedItem = rate.ToString();

            // The pixel format is a Format7 setting: offered from the formats the camera's Mode0 supports.
            comboPixelFormat.Properties.Items.Clear();
            bool supported = false;
            // The combo is enabled only when Mode0 supports Format7 and the camera is in Format7
            // mode; otherwise it stays empty.
            FC2NET.Format7Info info = camera.camera.GetFormat7Info(FC2NET.Mode.Mode0, ref supported);
            comboPixelFormat.Enabled = supported && mode == FC2NET.VideoMode.VideoModeFormat7;
            if (!comboPixelFormat.Enabled)
                return;
            // A format is listed when all of its bits are set in pixelFormatBitField; the zero
            // value is skipped because it would pass that test for any bit field.
            foreach (FC2NET.PixelFormat format in Enum.GetValues(typeof(FC2NET.PixelFormat)))
                if ((info.pixelFormatBitField & (uint)format) == (uint)format && format != 0)
                    comboPixelFormat.Properties.Items.Add(format.ToString());
            // The selection comes from the live Format7 configuration, not from m_OldFormat7, so
            // it follows changes made in this window.
            var settings = new FC2NET.Format7ImageSettings();
            uint packetSize = 0;
            float speed = 0;
            camera.camera.GetFormat7Configuration(settings, ref packetSize, ref speed);
            comboPixelFormat.SelectedItem = settings.pixelFormat.ToString();
        }

        /// <summary>
        /// Edits are already on the camera when they are made; Apply only asks the camera to save
        /// them.
        /// </summary>
        protected virtual void Apply()
        {
            if (camera != null)
                camera.SaveSettings();
        }

        /// <summary>
        /// The shutter time is restored before video is stopped. Mode, format and white balance are
        /// then restored with video stopped, and video is restarted in finally if it was running,
        /// even when a restore call throws.
        /// </summary>
        protected virtual void Cancel()
        {
            if (camera == null || camera.camera == null)
                return;
            setShutterTime(m_OldShutterTime);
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

        /// <summary>
        /// Writes the snapshot to the given camera, which need not be the one this window edits.
        /// Mode and rate go first, so the Format7 configuration is set once the camera is in
        /// Format7 mode.
        /// </summary>
        internal void RestoreOldSettings(CameraPTGrey c)
        {
            if (c == null || !c.IsConnected())
                return;
            c.camera.SetVideoModeAndFrameRate(m_OldVideoMode, m_OldFrameRate);
            if (m_OldVideoMode == FC2NET.VideoMode.VideoModeFormat7)
                c.camera.SetFormat7Configuration(m_OldFormat7, m_OldFormat7Speed);
            if (c.IsColor())
                PTGreyHelper.SetWhiteBalance(c, m_OldRed, m_OldBlue);
        }

        protected virtual void setShutterTime(double value)
        {
            if (camera == null || camera.camera == null)
                return;
            PTGreyHelper.SetExposure(camera.camera, value);
        }

        /// <summary>
        /// Stops video around the change when it was running and restarts it in finally; any
        /// exception from the set call gives false instead of propagating.
        /// </summary>
        protected virtual bool setFormat7Configuration(FC2NET.Format7ImageSettings imageSettings, float speed)
        {
            if (camera == null)
                return false;
            bool wasRunning = camera.IsVideoRunning();
            try
            {
                if (wasRunning)
                    camera.StopVideo();
                camera.camera.SetFormat7Configuration(imageSettings, speed);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (wasRunning)
                    camera.StartVideo();
            }
        }

        /// <summary>
        /// Uses the same stop and restart as setFormat7Configuration around
        /// setCameraVideoModeAndFrameRate, which turns an FC2Exception into the Report.Error
        /// result.
        /// </summary>
        protected virtual bool setVideoModeAndFrameRate(FC2NET.VideoMode mode, FC2NET.FrameRate rate)
        {
            bool wasRunning = camera.IsVideoRunning();
            try
            {
                if (wasRunning)
                    camera.StopVideo();
                return setCameraVideoModeAndFrameRate(camera, mode, rate);
            }
            finally
            {
                if (wasRunning)
                    camera.StartVideo();
            }
        }

        /// <summary>Sets one camera's mode and rate; a mode the camera refuses gives false.</summary>
        internal bool setCameraVideoModeAndFrameRate(CameraPTGrey c, FC2NET.VideoMode mode, FC2NET.FrameRate rate)
        {
            try
            {
                c.camera.SetVideoModeAndFrameRate(mode, rate);
                return true;
            }
            catch (FC2NET.FC2Exception e)
            {
                return Report.Error(e.Message);
            }
        }

        protected virtual void setWhiteBalance(uint red, uint blue)
        {
            if (camera != null && camera.IsColor())
                PTGreyHelper.SetWhiteBalance(camera, red, blue);
        }

        /// <summary>
        /// Writes the spin value, then rereads the camera so the spin edit shows the value and
        /// range the camera actually applied; ignoreEvents stops that rewrite from re-entering
        /// here.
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
        /// Serves both the mode and the frame rate combo. Choosing VideoModeFormat7 always sends
        /// FrameRateFormat7, whatever rate is selected. After the set, whether it succeeded or not,
        /// the combos are rebuilt from the camera.
        /// </summary>
        private void comboVideoMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents || camera == null || camera.camera == null || comboVideoMode.SelectedItem == null || comboFrameRate.SelectedItem == null)
                return;
            var mode = (FC2NET.VideoMode)Enum.Parse(typeof(FC2NET.VideoMode), (string)comboVideoMode.SelectedItem);
            var rate = (FC2NET.FrameRate)Enum.Parse(typeof(FC2NET.FrameRate), (string)comboFrameRate.SelectedItem);
            setVideoModeAndFrameRate(mode, mode == FC2NET.VideoMode.VideoModeFormat7 ? FC2NET.FrameRate.FrameRateFormat7 : rate);
            ignoreEvents = true;
            populateVideoModes();
            ignoreEvents = false;
        }

        /// <summary>
        /// Changes only the pixel format. The rest of the live Format7 settings and the current
        /// speed are kept, and the combos are rebuilt afterwards.
        /// </summary>
        private void comboPixelFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents || camera == null || camera.camera == null || comboPixelFormat.SelectedItem == null)
                return;
            var settings = new FC2NET.Format7ImageSettings();
            uint packetSize = 0;
            float speed = 0;
            camera.camera.GetFormat7Configuration(settings, ref packetSize, ref speed);
            settings.pixelFormat = (FC2NET.PixelFormat)Enum.Parse(typeof(FC2NET.PixelFormat), (string)comboPixelFormat.SelectedItem);
            setFormat7Configuration(settings, speed);
            ignoreEvents = true;
            populateVideoModes();
            ignoreEvents = false;
        }

        /// <summary>
        /// Red and blue are always sent together on either change; setWhiteBalance skips cameras
        /// that are not colour.
        /// </summary>
        private void spinWB_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            setWhiteBalance((uint)spinRed.Value, (uint)spinBlue.Value);
        }
    }
}
