/*
 * A settings panel that edits a Gocator scanner's pattern, through a combo box, and its HDR
 * exposure range, through a two-thumb trackbar. User edits are held in fields and restart a
 * one-shot timer, so a burst of changes is applied once on a background task after the configured
 * delay. Engine events for this scanner reload the UI from the scanner. Trackbar positions are
 * square roots of exposure scaled by 1000, which gives low exposures finer steps. UpdateUI sets
 * ignoreEvents while it refills the combo, so its own changes are not sent back to the scanner.
 */
namespace GocatorUI
{
    using Common;
    using Common.Resources;
    using CommonUI;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using GocatorEngine;
    using PluggableScannerBase;
    using PluggableScannerBaseUI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class GocatorHDRSettingCtrl : ScannerCtrl
    {
        /// <summary>
        /// Multiplies scanner exposure values into the trackbar's value space; it is also the
        /// factor inside the square-root mapping.
        /// </summary>
        private const double trackScale = 1000.0;

        private System.Windows.Forms.Timer updateTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Set only while UpdateUI refills the combo box, to keep comboPattern_SelectedIndexChanged
        /// from queuing a pattern.
        /// </summary>
        private bool ignoreEvents;
        /// <summary>
        /// Scanner limits multiplied by trackScale, filled by UpdateUI; TrackToValue floors at min
        /// and ValueToTrack caps at max.
        /// </summary>
        private double min, max;
        /// <summary>
        /// Values in scaled units; newExposure at zero means no exposure change is waiting.
        /// </summary>
        private double newExposure, lowExposure, highExposure;
        /// <summary>
        /// Null means no pattern change is waiting for the timer.
        /// </summary>
        private string newPattern;
        private CancellationTokenSource cts = new CancellationTokenSource();

        private GocatorHDRSettingCtrl() : this(null) { }

        /// <summary>
        /// Null when the base scanner is not a GocatorScanner.
        /// </summary>
        protected GocatorScanner gocatorScanner
        {
            get
            {
                return scanner as GocatorScanner;
            }
        }
        /// <summary>
        /// The UI is loaded before the engine events are hooked; scanner_Disposed removes these
        /// handlers again.
        /// </summary>
        public GocatorHDRSettingCtrl(string _scannerID) : base(_scannerID)
        {
            InitializeComponent();

            // Hook context menu to trackbar.
            hdrRangeBar.ContextMenu = PluggableScannerBaseUI.UI.CreateExposureContextMenu(_scannerID);

            UpdateUI();

            updateTimer.Tick += new EventHandler(updateTimer_Tick);

            EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
            EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;
            EngineHandler.EngineShutdown += OnEngineShutdown;
            this.Disposed += scanner_Disposed;
        }





        private void OnScannerSettingChanged(string scannerId)
        {
            // Ignore changes of other scanners, and keep a range the user changed that still
            // waits for the timer.
            if (scannerId != scannerID || updateTimer.Enabled) return;

            UpdateUI();
        }
        private void OnEngineShutdown(object sender, EventArgs eventArgs)
        {
            ShutDown();
        }

        void ShutDown()
        {
            updateTimer.Stop();
        }

        /// <summary>
        /// A connection change drops any edit still waiting for the timer, then reloads everything
        /// from the scanner.
        /// </summary>
        void scanner_StatusChanged(string _scannerID)
        {
            // Ignore changes of other scanners.
            if (_scannerID != scannerID) { return; }

            updateTimer.Stop();
            UpdateUI();
        }
        void scanner_Disposed(object sender, EventArgs e)
        {
            ShutDown();

            EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
            EngineHandler.EngineShutdown -= OnEngineShutdown;
            EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
        }

        /// <summary>
        /// One-shot: the timer stops itself first. When the scanner is disconnected, the pending
        /// fields are kept and wait for the next edit to restart the timer.
        /// </summary>
        void updateTimer_Tick(object sender, EventArgs e)
        {
            updateTimer.Stop();

            // Check if scanner is connected. This is a hack for settings to be applied to proper
            // scanner. Otherwise, the scanner may not get the exposure.
            if (!scanner.IsConnected())
            {
                return;
            }

            // Snapshot the pending values before clearing them, so the task uses this edit even if
            // the user changes the controls again. Low and high are divided back into scanner
            // units.
            double exposure = newExposure;
            string pattern = newPattern;
            double low = lowExposure / trackScale;
            double high = highExposure / trackScale;
            newPattern = null;
            newExposure = 0;
            // Set scanner pattern and exposure on a background thread.
            Task.Factory.StartNew(() =>
            {
                // Check if scanner is connected. This is a hack for settings to be applied to proper
                // scanner. Otherwise, the scanner may not get the exposure.
                if (!scanner.IsConnected())
                {
                    return;
                }

                if (cts.IsCancellationRequested) { return; }
                if (!string.IsNullOrEmpty(pattern)) { scanner.SetPattern(pattern); }

                if (cts.IsCancellationRequested) { return; }
                if (exposure > 0) { scanner.SetExposureBounds(low, high, false); }

            }, cts.Token);
        }
        /// <summary>
        /// Squares the position and divides by 1000, floored at min; for example, position 707
        /// gives 499.849.
        /// </summary>
        private double TrackToValue(int i)
        {
            double d = Math.Pow(i, 2) / trackScale;
            return Math.Max(min, d);
        }
        /// <summary>
        /// Caps at max, then takes the square root of d times 1000 and truncates; for example, 500
        /// gives sqrt(500000), which is 707.
        /// </summary>
        private int ValueToTrack(double d)
        {
            d = Math.Min(d, max);
            return ((int)Math.Sqrt(d * trackScale));
        }
        private void UpdateUI()
        {
            // Invoke on UI thread.
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(new Action(UpdateUI));
                return;
            }

            // Nothing is shown until a scanner exists for this ID.
            if (scanner == null) return;

            var connected = scanner.IsConnected();

            // Update pattern and range bar.
            try
            {
                ignoreEvents = true;
                comboPattern.Properties.Items.Clear();
                comboPattern.Properties.Items.AddRange(scanner.GetPatternNames());
                int index = comboPattern.Properties.Items.IndexOf(gocatorScanner.GetPattern());
                // A pattern that is not found (-1) falls back to the first item.
                comboPattern.SelectedIndex = index > 0 && index < comboPattern.Properties.Items.Count ? index : 0;

                comboPattern.Enabled = connected;
            }
            finally { ignoreEvents = false; }

            double exposure = 0;
            // The limits are scaled before ValueToTrack. The range runs from scanExposure to
            // scanExposure plus the exposure size; for example, 0.5 and 1.5 give thumbs at 707 and
            // 1414.
            if (scanner.GetExposureInfo(out min, out exposure, out max))
            {
                min *= trackScale;
                max *= trackScale;
                hdrRangeBar.Properties.Minimum = ValueToTrack(min);
                hdrRangeBar.Properties.Maximum = ValueToTrack(max);

                int low = ValueToTrack(gocatorScanner.scanExposure * trackScale);
                int high = ValueToTrack(gocatorScanner.scanExposure * trackScale + gocatorScanner.GetExposureSize() * trackScale);
                TrackBarRange range = new TrackBarRange(low, high);
                hdrRangeBar.Value = range;
            }
            UpdateExposureText();

            hdrRangeBar.Enabled = connected;
        }

        private void hdrRangeBar_Properties_EditValueChanged(object sender, EventArgs e)
        {
            UpdateScannerExposure();
        }
        private void hdrRangeBar_Properties_ThumbChanged(BroadRangeHitTest thumb)
        {
            UpdateScannerExposure();
        }
        /// <summary>
        /// Every call restarts the timer, so dragging a thumb sends one update after the delay.
        /// Dragging the minimum thumb selects the scan-pattern exposure mode at once, without
        /// waiting for the timer.
        /// </summary>
        private void UpdateScannerExposure()
        {
            if (!Visible || gocatorScanner == null) { return; }


            updateTimer.Stop();

            bool scanPattern = hdrRangeBar.CurrentThumb == BroadRangeHitTest.Minimum;
            gocatorScanner.SetExposureMode(scanPattern);

            UpdateExposureText();

            // Extract current min and max values from the trackbar.
            lowExposure = TrackToValue(hdrRangeBar.Value.Minimum);
            highExposure = TrackToValue(hdrRangeBar.Value.Maximum);
            // In the tick, this value only acts as the greater-than-zero check that decides
            // whether the bounds are sent.
            newExposure = scanPattern ? highExposure : lowExposure;

            // Apply the exposure on UpdateTimer elapse.
            updateTimer.Interval = GocatorUI.Properties.Settings.Default.Cameras_General_ExposureChangeDelay;
            updateTimer.Start();
        }
        /// <summary>
        /// The labels stay blank while there is no connected scanner. Otherwise they show thumb
        /// values divided by 1000, for example 499.849 shown as 0.50.
        /// </summary>
        private void UpdateExposureText()
        {
            // There is a scanner and connected
            if (scanner == null || !scanner.IsConnected())
            {
                labelHDRMin.Text = string.Empty;
                labelHDRMax.Text = string.Empty;
                return;
            }

            // Extract current min and max values from the trackbar.
            double low = TrackToValue(hdrRangeBar.Value.Minimum);
            double high = TrackToValue(hdrRangeBar.Value.Maximum);

            labelHDRMin.Text = (low / trackScale).ToString("0.00") + Messages.Unit_Millisecond;
            labelHDRMax.Text = (high / trackScale).ToString("0.00") + Messages.Unit_Millisecond;
        }

        /// <summary>
        /// Queues the chosen pattern through the same delayed timer that applies exposure changes.
        /// </summary>
        private void comboPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) { return; }

            updateTimer.Stop();
            newPattern = (string)comboPattern.EditValue;

            // Apply the exposure on UpdateTimer elapse.
            updateTimer.Interval = GocatorUI.Properties.Settings.Default.Cameras_General_ExposureChangeDelay;
            updateTimer.Start();
        }
        /// <summary>
        /// On becoming visible, the trackbar's current range is queued for the scanner before the
        /// UI is reloaded from it.
        /// </summary>
        private void GocatorHDRSettingCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdateScannerExposure();
                UpdateUI();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private LabelControl labelExposure;
        private LabelControl labelTestPattern;
        private ComboBoxEdit comboPattern;
        private BroadRangeTrackBar hdrRangeBar;
        private LabelControl labelHDRMax;
        private LabelControl labelHDRMin;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GocatorHDRSettingCtrl));
            this.labelExposure = new DevExpress.XtraEditors.LabelControl();
            this.labelTestPattern = new DevExpress.XtraEditors.LabelControl();
            this.comboPattern = new DevExpress.XtraEditors.ComboBoxEdit();
            this.hdrRangeBar = new CommonUI.BroadRangeTrackBar();
            this.labelHDRMax = new DevExpress.XtraEditors.LabelControl();
            this.labelHDRMin = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hdrRangeBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hdrRangeBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelExposure
            // 
            resources.ApplyResources(this.labelExposure, "labelExposure");
            this.labelExposure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelExposure.Name = "labelExposure";
            // 
            // labelTestPattern
            // 
            resources.ApplyResources(this.labelTestPattern, "labelTestPattern");
            this.labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTestPattern.Name = "labelTestPattern";
            // 
            // comboPattern
            // 
            resources.ApplyResources(this.comboPattern, "comboPattern");
            this.comboPattern.Name = "comboPattern";
            this.comboPattern.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPattern.Properties.Buttons"))))});
            this.comboPattern.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPattern.SelectedIndexChanged += new System.EventHandler(this.comboPattern_SelectedIndexChanged);
            // 
            // hdrRangeBar
            // 
            resources.ApplyResources(this.hdrRangeBar, "hdrRangeBar");
            this.hdrRangeBar.Name = "hdrRangeBar";
            this.hdrRangeBar.Properties.AutoSize = false;
            this.hdrRangeBar.Properties.Maximum = 200000;
            this.hdrRangeBar.Properties.Minimum = 200;
            this.hdrRangeBar.Properties.SmallChange = 100;
            this.hdrRangeBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.hdrRangeBar.Properties.ThumbChanged += new CommonUI.RepositoryItemBroadRangeTrackBar.ThumbChangedEventHandler(this.hdrRangeBar_Properties_ThumbChanged);
            this.hdrRangeBar.Properties.EditValueChanged += new System.EventHandler(this.hdrRangeBar_Properties_EditValueChanged);
            this.hdrRangeBar.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(200, 200);
            // 
            // labelHDRMax
            // 
            resources.ApplyResources(this.labelHDRMax, "labelHDRMax");
            this.labelHDRMax.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHDRMax.Name = "labelHDRMax";
            // 
            // labelHDRMin
            // 
            resources.ApplyResources(this.labelHDRMin, "labelHDRMin");
            this.labelHDRMin.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelHDRMin.Name = "labelHDRMin";
            // 
            // GocatorHDRSettingCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHDRMin);
            this.Controls.Add(this.labelHDRMax);
            this.Controls.Add(this.hdrRangeBar);
            this.Controls.Add(this.comboPattern);
            this.Controls.Add(this.labelTestPattern);
            this.Controls.Add(this.labelExposure);
            this.Name = "GocatorHDRSettingCtrl";
            this.VisibleChanged += new System.EventHandler(this.GocatorHDRSettingCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hdrRangeBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hdrRangeBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
