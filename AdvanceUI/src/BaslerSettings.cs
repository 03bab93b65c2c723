/*
 * Builds a settings dialog for a Basler camera owned by an AdvanceScanner. It shows shutter time,
 * a read-only resolution, pixel format, frame rate, sensor temperature and, for colour cameras,
 * white-balance ratios. UpdateUI reads the camera through BaslerHelper and the Pylon parameter
 * table whenever the form becomes visible or the scanner reports a camera change, and it snapshots
 * the shutter time and white balance. Edits to the shutter and white-balance controls go to the
 * camera at once; Apply persists them with SaveSettings and Cancel writes the snapshots back. The
 * shared ignoreEvents flag stops programmatic control updates from echoing back into the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using Common;
using SpinnakerNET.GenApi;

using AdvanceEngine;
using CommonUI;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

using FC2NET=FlyCapture2Managed;
using Common.Resources;
using Basler.Pylon;

using AdvanceUI.Properties;
using DevExpress.XtraBars;
using System.Diagnostics;

namespace AdvanceUI
{
	#region class BaslerSettings

	/// <summary>
	/// Settings form bound to one scanner and one CameraBasler wrapper; the wrapper's inner camera
	/// field is the Pylon device that most reads and writes go through.
	/// </summary>
	public class BaslerSettings : IconnedForm
	{
        protected readonly AdvanceScanner scanner;
        /// <summary>
        /// Wrapper whose camera member holds the device; most methods return early when either
        /// reference is null.
        /// </summary>
        internal CameraBasler camera = null;
        /// <summary>
        /// Shutter time in milliseconds, captured by UpdateUI and written back by Cancel.
        /// </summary>
        protected double m_OldShutterTime;
        protected string m_OldPixelFormat;
        protected double m_OldFrameRate;
        /// <summary>
        /// Red, green and blue balance ratios as the camera reports them; spin editors show each
        /// ratio times 100.
        /// </summary>
        protected struct WhiteBalance
        {
            internal double red;
            internal double green;
            internal double blue;
        };
        protected Size m_OldResolution;
        /// <summary>
        /// Snapshot taken by UpdateUI for colour cameras; an all-zero value means no snapshot was
        /// taken and RestoreOldSettings skips it.
        /// </summary>
        protected WhiteBalance m_OldWhiteBalance;

        /// <summary>
        /// Re-entrancy guard: set while code fills controls so their change handlers do not write
        /// those values back to the camera.
        /// </summary>
        protected bool ignoreEvents = false;

        /// <summary>
        /// Converts milliseconds to the integer microsecond units used by the shutter trackbar.
        /// </summary>
        protected const double ExposureMultiplier = 1000;
        
        #region Constructor

        private BaslerSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes to scanner events here and unsubscribes in the Disposed handler, so the
        /// scanner stops calling into the form once it is disposed.
        /// </summary>
        internal BaslerSettings(AdvanceScanner _scanner, CameraBasler _camera) :this()
        {
            scanner = _scanner;
            camera = _camera;
            // The form is hidden rather than closed on user close, so each show refreshes every
            // control from the current camera state.
            VisibleChanged += (o,e) =>
            {
                if (this.Visible)
                    UpdateUI();
            };
            Disposed += BaslerSettings_Disposed;
            
            scanner.CameraExposureChanged += scanner_CameraExposureChanged;
            scanner.CameraChanged += scanner_CameraChanged;
            UIUtility.SetSuperTip(comboFrameRate, Resources.Frame_Rate, Resources.Frame_Rate_Text);
            UIUtility.SetSuperTip(comboPixelFormat, Resources.Pixel_Format, Resources.Pixel_Format_Text);
            UIUtility.SetSuperTip(comboResolution, Resources.Image_Resolution, Resources.Image_Resolution_Text);
        }

        void BaslerSettings_Disposed(object sender, EventArgs e)
        {
            scanner.CameraChanged -= scanner_CameraChanged;
            scanner.CameraExposureChanged -= scanner_CameraExposureChanged;
        }

        /// <summary>
        /// Ignores changes for other cameras and refreshes only the shutter controls, with the
        /// guard set so the edit handlers do not push the same value back.
        /// </summary>
        void scanner_CameraExposureChanged(string camID)
        {
            if (camera == null || camera.cameraID != camID)
                return;

            ignoreEvents = true;

            UpdateShutterTimeDisplay();

            ignoreEvents = false;
        }

        void scanner_CameraChanged(string scannerID, int camID)
        {
            // A hidden form is skipped here because the next VisibleChanged runs UpdateUI anyway.
            if (!Visible)
                return;

            if (scannerID != scanner.scannerID)
                return;
            
            EngineHandler.InvokeIfRequired(new Action(UpdateUI));
        }

        #endregion Constructor

        #region UI Event Callbacks

        /// <summary>
        /// Cancelling a user close and hiding keeps this instance and its scanner subscriptions
        /// alive for the next show; other close reasons proceed normally.
        /// </summary>
        void PTGreySettings_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        #endregion UI Event Callbacks


        #region UI Update

        /// <summary>
        /// Refreshes every control from the camera with events suppressed; the finally block clears
        /// the guard even if a read throws.
        /// </summary>
        protected virtual void UpdateUI()
        {
            if (camera == null || camera.camera == null) return;

            ignoreEvents = true;
            try
            {
                this.Text = camera.alias;
                UpdateTemperatureUI();

                UpdateShutterTimeDisplay();
                // Reads the spin editor after UpdateShutterTimeDisplay, so the snapshot is the
                // exposure already clamped into the camera's range.
                m_OldShutterTime = (double)spinEditShutterTime.Value;

                populateResolutions();

                populatePixelFormats();

                populateFrameRates();

                // The white-balance group is enabled only for colour cameras, and only then is a
                // snapshot taken.
                groupWhiteBalance.Enabled = camera.IsColor();
                if (groupWhiteBalance.Enabled)
                    m_OldWhiteBalance = UpdateWhiteBalance();
            }
            finally
            {
                ignoreEvents = false;
            }

        }

        private void populatePixelFormats()
        {
            if (camera == null)
            {
                comboPixelFormat.Text = Messages.UI_Unknown;
                return;
            }

            // Video is stopped while the pixel-format list is read and restarted in finally, even
            // when enumeration fails.
            bool videoRunning = camera.IsVideoRunning();
            if (videoRunning)
                camera.StopVideo();

            comboPixelFormat.Properties.Items.Clear();
            try
            {
                // Lists every pixel-format entry and selects the one whose string equals the
                // camera's current value; if nothing matches, the combo keeps no selection.
                var pixelFormats = camera.camera.Parameters[PLCamera.PixelFormat].ToArray();
                for (int ii = 0; ii < pixelFormats.Length; ++ii)
                {
                    comboPixelFormat.Properties.Items.Add(pixelFormats[ii].ToString());

                    string format = camera.camera.Parameters[PLCamera.PixelFormat].GetValue();
                    if (format.Equals(pixelFormats[ii]))
                    {
                        comboPixelFormat.SelectedIndex = ii;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported, not rethrown, so the combo may be left partly
                // filled.
                ApplicationTracker.Log(ex.StackTrace);
                Report.Info(ex.Message);
            }
            finally
            {
                if (videoRunning)
                    camera.StartVideo();
            }
        }
        
        private void populateFrameRates()
        {
            if (camera == null)
            {
                comboFrameRate.Text = Messages.UI_Unknown;
                return;
            }

            comboFrameRate.Properties.Items.Clear();

            double frameRate;
            // Shows a single entry, the current rate to three decimals, for example 29.97 becomes
            // "29.970"; if the read fails, the list stays empty.
            if (false == BaslerHelper.GetFrameRate(camera.camera, out frameRate))
                return;

            comboFrameRate.Properties.Items.Add(string.Format("{0:F3}", frameRate));

            comboFrameRate.SelectedIndex = 0;
        }

        private void populateResolutions()
        {
            comboResolution.Properties.Items.Clear();

            if (camera == null)
            {
                comboResolution.Text = Messages.UI_Unknown;
                return;
            }

            Size sensorResolution;
            if (false == BaslerHelper.GetResolution(camera.camera, out sensorResolution))
                return;

            // Formats as width x height, for example "1920x1080"; a zero dimension leaves the
            // combo empty.
            if (sensorResolution.Height != 0 && sensorResolution.Width != 0)
            {
                string resolution = sensorResolution.Width + "x" + sensorResolution.Height;
                comboResolution.Properties.Items.Add(resolution);
                comboResolution.SelectedIndex = 0;
            }
        }


        

        /// <summary>
        /// Syncs the spin editor (milliseconds) and trackbar (microseconds) with the camera's
        /// exposure range and value.
        /// </summary>
        void UpdateShutterTimeDisplay()
        {
            if (camera == null || camera.camera == null) return;

            double maxMS, minMS, exposureMS;

            if (false == BaslerHelper.GetExposureInfo(camera.camera, out minMS, out maxMS, out exposureMS))
                return;

            // Show ranges on user interface.
            labelShutterMin.Text = minMS.ToString("0.000") + Messages.Unit_Millisecond;
            labelShutterMax.Text = maxMS.ToString("0.000") + Messages.Unit_Millisecond;

            // Collapses an inverted range onto the maximum so the editor's MinValue never exceeds
            // its MaxValue.
            if (minMS > maxMS)
                minMS = maxMS;

            // Pulls the exposure into [min, max] before it is assigned to the spin editor, whose
            // Value must lie inside those limits.
            Utility.Clamp<double>(minMS, ref exposureMS, maxMS);

            // Set editor range.
            this.spinEditShutterTime.Properties.MinValue = (decimal)minMS;
            this.spinEditShutterTime.Properties.MaxValue = (decimal)maxMS;

            // Dynamically set increments.
            this.spinEditShutterTime.Properties.Increment = (decimal)Math.Max(1.0, (maxMS - minMS) / 10.0);

            // Set editor.
            this.spinEditShutterTime.Value = (decimal)exposureMS;

            // Set range of shutter time trackbar.  Shutter time values are in floating point
            // milliseconds.  But trackbar appears to tick only in integer values,
            // so we change the unit to microseconds.
            double minUSec = minMS * ExposureMultiplier;
            this.trackBarShutterTime.Properties.Minimum = (int)minUSec;

            double maxUSec = maxMS * ExposureMultiplier;            
            this.trackBarShutterTime.Properties.Maximum = (int)maxUSec;

            // Dynamically set increments.  Large change 20% of range. Small change 1% of range
            double largeUSec = (maxUSec - minUSec) / 5;
            trackBarShutterTime.Properties.LargeChange = Math.Max(1, (int)largeUSec);

            double smallUSec = (maxUSec - minUSec) / 100;
            trackBarShutterTime.Properties.SmallChange = Math.Max(1, (int)smallUSec);

            trackBarShutterTime.Properties.TickFrequency = trackBarShutterTime.Properties.SmallChange;

            // Set shutter time.
            double valueUSec = exposureMS * ExposureMultiplier;
            this.trackBarShutterTime.Value = (int)valueUSec;
        }

        #endregion UI Update

        #region UI Event Callbacks

        /// <summary>
        /// Values were already written to the camera as they were edited; Apply only persists them
        /// before the form hides.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            this.Apply();
            this.Close();
        }

        protected virtual void Apply()
        {
            if (camera != null)
                camera.SaveSettings();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Cancel();
            this.Close();
        }

        /// <summary>
        /// Restores the shutter first, then stops any running video while the white balance is
        /// written back and restarts it in finally.
        /// </summary>
        protected virtual void Cancel()
        {
            if (camera == null || camera.camera == null) return;

            setShutterTime(m_OldShutterTime);

            bool videoRunning = camera.IsVideoRunning();
            try
            {
                if (videoRunning)
                    this.camera.StopVideo();

                RestoreOldSettings(camera);

            }
            finally
            {
                if (videoRunning)
                    camera.StartVideo();
            }
        }

        /// <summary>
        /// Only white balance is restored here; an all-zero snapshot, meaning a monochrome camera
        /// or an unwritable balance selector, is skipped.
        /// </summary>
        internal void RestoreOldSettings(CameraBasler c)
        {
            if (null == c)
                return;

            if (m_OldWhiteBalance.red != 0 ||
                m_OldWhiteBalance.green != 0 ||
                m_OldWhiteBalance.blue != 0)
                BaslerHelper.SetWhiteBalance(c.camera, m_OldWhiteBalance.red, m_OldWhiteBalance.green, m_OldWhiteBalance.blue);

        }

        protected virtual void setShutterTime(double value)
        {
            if (camera == null || camera.camera == null) return;

            BaslerHelper.SetExposure(camera.camera, value);
        }

        /// <summary>
        /// Divides by 1000 to get milliseconds (12500 gives 12.5 ms), writes it, and then re-reads
        /// so both controls show the value the camera accepted.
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
        /// Same flow as the trackbar handler, using the spin editor's millisecond value directly.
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

        internal static void setRawBayerOutput(CameraBasler camera, bool enabled)
        {
            if (camera == null)
                return;

            if (camera.camera == null)
                return;
        }

        /// <summary>
        /// Cancels every user change while a camera is present, making resolution display-only;
        /// programmatic fills pass because the guard is set.
        /// </summary>
        private void comboResolution_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (ignoreEvents) return;
            if (camera == null || camera.camera == null) return;

            e.Cancel = true;
        }
        
        /// <summary>
        /// Saves the chosen format into both the scan-save and video format settings, stopping and
        /// restarting video around the change.
        /// </summary>
        private void comboPixelFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents || camera == null || camera.camera == null) return;

            bool videoRunning = camera.IsVideoRunning();

            if (videoRunning)
                camera.StopVideo();

            string format = comboPixelFormat.SelectedItem.ToString();

            AdvanceEngine.Properties.Settings.Default.Cameras_Basler_ScanSaveFormat = format;
            AdvanceEngine.Properties.Settings.Default.Cameras_Basler_VideoFormat = format;

            if (videoRunning)
                camera.StartVideo();
        }

        private void comboFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents || camera == null || camera.camera == null) return;
        }

        
        #endregion UI Event Callbacks

        #region Temperature
        /// <summary>
        /// Shows the device temperature in both scales (40 gives 104 via C*9/5+32); any missing
        /// camera, unreadable parameter or exception hides the label through the finally block.
        /// </summary>
        private void UpdateTemperatureUI()
        {
            bool show = false;

            try 
            { 
            if (camera == null) return;

            if (!camera.camera.Parameters[PLCamera.DeviceTemperature].IsReadable)
                return;
            
            double value = camera.camera.Parameters[PLCamera.DeviceTemperature].GetValue();
                        
            show = true;

            double value2 = value;
            double value3 = value2 * 9.0 / 5.0 + 32.0;

            labelTemperature.Text = string.Format(Messages.Cameras_TemperatureDisplay, value2, value3);
            }
            catch
            {
                show=false;
            }
            finally
            {
                labelTemperature.Visible = show;
            }
        }
        #endregion // Temperature


        #region White Balance

        /// <summary>
        /// Returns default (all-zero) ratios for monochrome cameras or when the balance selector is
        /// not writable, so callers read zero as "no data".
        /// </summary>
        WhiteBalance UpdateWhiteBalance()
        {
            // validate camera property
            WhiteBalance res = new WhiteBalance();
            if (false == camera.IsColor())
                return res;

            if (false == camera.camera.Parameters[PLCamera.BalanceRatioSelector].IsWritable)
                return res;
            
            // update ui
            ignoreEvents = true;
            double red = 0, green=0, blue=0;
            BaslerHelper.GetWhiteBalance(camera.camera, out red, out green, out blue);

            res.red = red;
            // Spins hold percentages: a ratio of 1.25 shows as 125.
            spinRed.EditValue = res.red * 100;
            res.green = green;
            spinGreen.EditValue = res.green * 100;
            res.blue = blue;
            spinBlue.EditValue = res.blue * 100;
            
            ignoreEvents = false;

            return res;
        }

        private void buttonCalculateWB_Click(object sender, EventArgs e)
        {
            if (camera == null || !camera.IsColor()) return;

            LORBELIXMsg.ShowOK("Place a piece of white card in front of scanner and click OK to continue");
            // Saves the current pattern, shows the white pattern for the calculation, and restores
            // the saved pattern afterwards whether or not the calculation succeeds.
            var patt = this.scanner.GetPattern();
            this.scanner.SetPattern(Common.Resources.Messages.UI_White);
            if (this.scanner.CalculateWhiteBalance())
            {
                // The spin refresh is queued with BeginInvoke, so it runs after this handler has
                // returned.
                BeginInvoke(new System.Action(() =>
                {
                    UpdateWhiteBalance();
                }));
            }
            this.scanner.SetPattern(patt);
        }

        /// <summary>
        /// Shared by all three spins; converts each percentage back to a ratio (150 becomes 1.5)
        /// and writes all three together.
        /// </summary>
        private void spinWB_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;

            double red = ((double)spinRed.Value) / 100;
            double green = ((double)spinGreen.Value) / 100;
            double blue = ((double)spinBlue.Value) / 100;
            setWhiteBalance(red, green, blue);
        }

        protected virtual void setWhiteBalance(double red, double green, double blue)
        {
            BaslerHelper.SetWhiteBalance(camera.camera, red, green, blue);
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout; the shutter limits set here are replaced at runtime by
        /// UpdateShutterTimeDisplay, and the colour spins allow up to 1023, a ratio of 10.23.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaslerSettings));
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlShutterTime = new DevExpress.XtraEditors.GroupControl();
            this.labelShutterMax = new DevExpress.XtraEditors.LabelControl();
            this.labelShutterMin = new DevExpress.XtraEditors.LabelControl();
            this.spinEditShutterTime = new DevExpress.XtraEditors.SpinEdit();
            this.trackBarShutterTime = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlVideoModes = new DevExpress.XtraEditors.GroupControl();
            this.comboFrameRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.comboPixelFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboResolution = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelFrameRate = new DevExpress.XtraEditors.LabelControl();
            this.labelPixelFormat = new DevExpress.XtraEditors.LabelControl();
            this.labelResolution = new DevExpress.XtraEditors.LabelControl();
            this.labelResolutionWarning = new DevExpress.XtraEditors.LabelControl();
            this.labelTemperature = new DevExpress.XtraEditors.LabelControl();
            this.groupWhiteBalance = new DevExpress.XtraEditors.GroupControl();
            this.labelAutoWB = new DevExpress.XtraEditors.LabelControl();
            this.labelGreen = new DevExpress.XtraEditors.LabelControl();
            this.spinGreen = new DevExpress.XtraEditors.SpinEdit();
            this.buttonCalculateWB = new DevExpress.XtraEditors.SimpleButton();
            this.labelBlue = new DevExpress.XtraEditors.LabelControl();
            this.labelRed = new DevExpress.XtraEditors.LabelControl();
            this.spinBlue = new DevExpress.XtraEditors.SpinEdit();
            this.spinRed = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlShutterTime)).BeginInit();
            this.groupControlShutterTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShutterTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlVideoModes)).BeginInit();
            this.groupControlVideoModes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFrameRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPixelFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWhiteBalance)).BeginInit();
            this.groupWhiteBalance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGreen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBlue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRed.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupControlShutterTime
            // 
            this.groupControlShutterTime.Controls.Add(this.labelShutterMax);
            this.groupControlShutterTime.Controls.Add(this.labelShutterMin);
            this.groupControlShutterTime.Controls.Add(this.spinEditShutterTime);
            this.groupControlShutterTime.Controls.Add(this.trackBarShutterTime);
            resources.ApplyResources(this.groupControlShutterTime, "groupControlShutterTime");
            this.groupControlShutterTime.Name = "groupControlShutterTime";
            // 
            // labelShutterMax
            // 
            resources.ApplyResources(this.labelShutterMax, "labelShutterMax");
            this.labelShutterMax.Name = "labelShutterMax";
            // 
            // labelShutterMin
            // 
            resources.ApplyResources(this.labelShutterMin, "labelShutterMin");
            this.labelShutterMin.Name = "labelShutterMin";
            // 
            // spinEditShutterTime
            // 
            resources.ApplyResources(this.spinEditShutterTime, "spinEditShutterTime");
            this.spinEditShutterTime.Name = "spinEditShutterTime";
            this.spinEditShutterTime.Properties.AllowFocused = false;
            this.spinEditShutterTime.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditShutterTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditShutterTime.Properties.DisplayFormat.FormatString = "n2";
            this.spinEditShutterTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.spinEditShutterTime.Properties.EditFormat.FormatString = "n2";
            this.spinEditShutterTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.spinEditShutterTime.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.spinEditShutterTime.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditShutterTime.Properties.Mask.MaskType")));
            this.spinEditShutterTime.Properties.MaxLength = 6;
            this.spinEditShutterTime.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.spinEditShutterTime.EditValueChanged += new System.EventHandler(this.spinEditShutterTime_EditValueChanged);
            // 
            // trackBarShutterTime
            // 
            resources.ApplyResources(this.trackBarShutterTime, "trackBarShutterTime");
            this.trackBarShutterTime.Name = "trackBarShutterTime";
            this.trackBarShutterTime.Properties.LargeChange = 166667;
            this.trackBarShutterTime.Properties.Maximum = 500000;
            this.trackBarShutterTime.Properties.SmallChange = 16667;
            this.trackBarShutterTime.Properties.TickFrequency = 16667;
            this.trackBarShutterTime.EditValueChanged += new System.EventHandler(this.trackBarShutterTime_EditValueChanged);
            // 
            // groupControlVideoModes
            // 
            this.groupControlVideoModes.Controls.Add(this.comboFrameRate);
            this.groupControlVideoModes.Controls.Add(this.comboPixelFormat);
            this.groupControlVideoModes.Controls.Add(this.comboResolution);
            this.groupControlVideoModes.Controls.Add(this.labelFrameRate);
            this.groupControlVideoModes.Controls.Add(this.labelPixelFormat);
            this.groupControlVideoModes.Controls.Add(this.labelResolution);
            resources.ApplyResources(this.groupControlVideoModes, "groupControlVideoModes");
            this.groupControlVideoModes.Name = "groupControlVideoModes";
            // 
            // comboFrameRate
            // 
            resources.ApplyResources(this.comboFrameRate, "comboFrameRate");
            this.comboFrameRate.Name = "comboFrameRate";
            this.comboFrameRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboFrameRate.Properties.Buttons"))))});
            this.comboFrameRate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboFrameRate.ToolTipController = this.toolTipController1;
            this.comboFrameRate.SelectedIndexChanged += new System.EventHandler(this.comboFrameRate_SelectedIndexChanged);
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 99999;
            this.toolTipController1.InitialDelay = 100;
            // 
            // comboPixelFormat
            // 
            resources.ApplyResources(this.comboPixelFormat, "comboPixelFormat");
            this.comboPixelFormat.Name = "comboPixelFormat";
            this.comboPixelFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPixelFormat.Properties.Buttons"))))});
            this.comboPixelFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPixelFormat.ToolTipController = this.toolTipController1;
            this.comboPixelFormat.SelectedIndexChanged += new System.EventHandler(this.comboPixelFormat_SelectedIndexChanged);
            // 
            // comboResolution
            // 
            resources.ApplyResources(this.comboResolution, "comboResolution");
            this.comboResolution.Name = "comboResolution";
            this.comboResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboResolution.Properties.Buttons"))))});
            this.comboResolution.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboResolution.ToolTipController = this.toolTipController1;
            this.comboResolution.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboResolution_EditValueChanging);
            // 
            // labelFrameRate
            // 
            resources.ApplyResources(this.labelFrameRate, "labelFrameRate");
            this.labelFrameRate.Name = "labelFrameRate";
            // 
            // labelPixelFormat
            // 
            resources.ApplyResources(this.labelPixelFormat, "labelPixelFormat");
            this.labelPixelFormat.Name = "labelPixelFormat";
            // 
            // labelResolution
            // 
            resources.ApplyResources(this.labelResolution, "labelResolution");
            this.labelResolution.Name = "labelResolution";
            // 
            // labelResolutionWarning
            // 
            this.labelResolutionWarning.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelResolutionWarning.Appearance.ForeColor")));
            resources.ApplyResources(this.labelResolutionWarning, "labelResolutionWarning");
            this.labelResolutionWarning.Name = "labelResolutionWarning";
            // 
            // labelTemperature
            // 
            resources.ApplyResources(this.labelTemperature, "labelTemperature");
            this.labelTemperature.Name = "labelTemperature";
            // 
            // groupWhiteBalance
            // 
            this.groupWhiteBalance.Controls.Add(this.labelAutoWB);
            this.groupWhiteBalance.Controls.Add(this.labelGreen);
            this.groupWhiteBalance.Controls.Add(this.spinGreen);
            this.groupWhiteBalance.Controls.Add(this.buttonCalculateWB);
            this.groupWhiteBalance.Controls.Add(this.labelBlue);
            this.groupWhiteBalance.Controls.Add(this.labelRed);
            this.groupWhiteBalance.Controls.Add(this.spinBlue);
            this.groupWhiteBalance.Controls.Add(this.spinRed);
            resources.ApplyResources(this.groupWhiteBalance, "groupWhiteBalance");
            this.groupWhiteBalance.Name = "groupWhiteBalance";
            // 
            // labelAutoWB
            // 
            resources.ApplyResources(this.labelAutoWB, "labelAutoWB");
            this.labelAutoWB.Name = "labelAutoWB";
            // 
            // labelGreen
            // 
            resources.ApplyResources(this.labelGreen, "labelGreen");
            this.labelGreen.Name = "labelGreen";
            // 
            // spinGreen
            // 
            resources.ApplyResources(this.spinGreen, "spinGreen");
            this.spinGreen.Name = "spinGreen";
            this.spinGreen.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinGreen.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinGreen.Properties.IsFloatValue = false;
            this.spinGreen.Properties.Mask.EditMask = resources.GetString("spinGreen.Properties.Mask.EditMask");
            this.spinGreen.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinGreen.Properties.Mask.MaskType")));
            this.spinGreen.Properties.MaxLength = 4;
            this.spinGreen.Properties.MaxValue = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spinGreen.EditValueChanged += new System.EventHandler(this.spinWB_EditValueChanged);
            // 
            // buttonCalculateWB
            // 
            resources.ApplyResources(this.buttonCalculateWB, "buttonCalculateWB");
            this.buttonCalculateWB.Name = "buttonCalculateWB";
            this.buttonCalculateWB.Click += new System.EventHandler(this.buttonCalculateWB_Click);
            // 
            // labelBlue
            // 
            resources.ApplyResources(this.labelBlue, "labelBlue");
            this.labelBlue.Name = "labelBlue";
            // 
            // labelRed
            // 
            resources.ApplyResources(this.labelRed, "labelRed");
            this.labelRed.Name = "labelRed";
            // 
            // spinBlue
            // 
            resources.ApplyResources(this.spinBlue, "spinBlue");
            this.spinBlue.Name = "spinBlue";
            this.spinBlue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinBlue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinBlue.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinBlue.Properties.IsFloatValue = false;
            this.spinBlue.Properties.Mask.EditMask = resources.GetString("spinBlue.Properties.Mask.EditMask");
            this.spinBlue.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinBlue.Properties.Mask.MaskType")));
            this.spinBlue.Properties.MaxLength = 4;
            this.spinBlue.Properties.MaxValue = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spinBlue.EditValueChanged += new System.EventHandler(this.spinWB_EditValueChanged);
            // 
            // spinRed
            // 
            resources.ApplyResources(this.spinRed, "spinRed");
            this.spinRed.Name = "spinRed";
            this.spinRed.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinRed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinRed.Properties.IsFloatValue = false;
            this.spinRed.Properties.Mask.EditMask = resources.GetString("spinRed.Properties.Mask.EditMask");
            this.spinRed.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinRed.Properties.Mask.MaskType")));
            this.spinRed.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinRed.Properties.Mask.ShowPlaceHolders")));
            this.spinRed.Properties.MaxLength = 4;
            this.spinRed.Properties.MaxValue = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spinRed.EditValueChanged += new System.EventHandler(this.spinWB_EditValueChanged);
            // 
            // BaslerSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupWhiteBalance);
            this.Controls.Add(this.labelTemperature);
            this.Controls.Add(this.labelResolutionWarning);
            this.Controls.Add(this.groupControlVideoModes);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupControlShutterTime);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaslerSettings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PTGreySettings_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlShutterTime)).EndInit();
            this.groupControlShutterTime.ResumeLayout(false);
            this.groupControlShutterTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShutterTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutterTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlVideoModes)).EndInit();
            this.groupControlVideoModes.ResumeLayout(false);
            this.groupControlVideoModes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFrameRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPixelFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWhiteBalance)).EndInit();
            this.groupWhiteBalance.ResumeLayout(false);
            this.groupWhiteBalance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGreen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBlue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRed.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.GroupControl groupControlShutterTime;
        private DevExpress.XtraEditors.LabelControl labelShutterMax;
        private DevExpress.XtraEditors.LabelControl labelShutterMin;
        private DevExpress.XtraEditors.SpinEdit spinEditShutterTime;
        private DevExpress.XtraEditors.TrackBarControl trackBarShutterTime;
        private DevExpress.XtraEditors.GroupControl groupControlVideoModes;
        private DevExpress.XtraEditors.LabelControl labelFrameRate;
        private DevExpress.XtraEditors.LabelControl labelPixelFormat;
        private DevExpress.XtraEditors.LabelControl labelResolution;
        private DevExpress.XtraEditors.ComboBoxEdit comboResolution;
        private DevExpress.XtraEditors.ComboBoxEdit comboPixelFormat;
        private DevExpress.XtraEditors.ComboBoxEdit comboFrameRate;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.LabelControl labelResolutionWarning;
        private DevExpress.XtraEditors.LabelControl labelTemperature;
        private DevExpress.XtraEditors.GroupControl groupWhiteBalance;
        private DevExpress.XtraEditors.LabelControl labelBlue;
        private DevExpress.XtraEditors.LabelControl labelRed;
        private DevExpress.XtraEditors.SpinEdit spinBlue;
        private DevExpress.XtraEditors.SpinEdit spinRed;
        private DevExpress.XtraEditors.LabelControl labelGreen;
        private DevExpress.XtraEditors.SpinEdit spinGreen;
        private DevExpress.XtraEditors.SimpleButton buttonCalculateWB;
        private DevExpress.XtraEditors.LabelControl labelAutoWB;

        #endregion Designer
    }


	#endregion // BaslerSettings

}
