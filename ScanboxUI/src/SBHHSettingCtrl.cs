/*
 * Keeps a handheld scanning settings panel in step with the scanner that the base control resolves
 * from the scanner ID. Gain and gamma are read from the scanner into integer track bars scaled by
 * 100, and slider changes are written back. The pattern list is rebuilt from the scanner. Engine
 * events for connection, setting changes and hand-scan phases are filtered by scanner ID and
 * marshalled onto the UI thread through EngineHandler before they touch controls. The ignoreEvents
 * flag is raised during programmatic refreshes and test captures so the pattern combo and capture
 * button do not act on their own changes.
 */
using Common;
using Common.Properties;
using ScanboxUI.Properties;
using PluggableScannerBase;
using ScanboxEngine.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ScanboxEngine;
using System.Drawing;
using CommonUI.Properties;

namespace ScanboxUI
{
    public partial class SBHHSettingCtrl : SBScannerCtrl
    {
        private ToolTip _toolTip = new ToolTip();
        private Control _currentToolTipControl = null;
        /// <summary>
        /// Checked only by comboPattern_SelectedIndexChanged and buttonTestCapture_Click; the track
        /// bar handlers do not look at it.
        /// </summary>
        private bool ignoreEvents = false;

        public SBHHSettingCtrl(string _scannerID)
            : base(_scannerID)
        {
            InitializeComponent();

            // With no scanner, no engine events are subscribed and no Disposed handler is
            // attached, so the controls keep their designer defaults.
            if (sbScanner == null)
                return;

            EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
            EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;
            EngineHandler.HandScanStarted += EngineHandler_OnHandScanStarted;
            EngineHandler.HandScanEnd += EngineHandler_OnHandScanEnd;
            EngineHandler.HandScanRemovePreviewEvent += EngineHandler_OnHandScanRemovePreviewEvent;

            Disposed += HHSettingCtrl_Disposed;

            float exposure, iso, gain;
            sbScanner.GetCameraGain(out exposure, out iso, out gain);
            // The slider holds gain times 100, truncated: a gain of 2.567 becomes 256, and the
            // slider maximum of 1000 caps it at gain 10.0.
            trackBarHandScanGain.Value = (int)(gain * 100);
            trackBarHandScanBrightness.Value = (int)(sbScanner.gamma * 100);
            trackBarHandScanGain.ToolTipTitle = CommonUI.Properties.Resources.HandScan_Gain_Tooltip_Title;
            trackBarHandScanGain.ToolTip = CommonUI.Properties.Resources.HandScan_Gain_Tooltip_Text;
            trackBarHandScanBrightness.ToolTipTitle = CommonUI.Properties.Resources.HandScan_Brightness_Tooltip_Title;
            trackBarHandScanBrightness.ToolTip = CommonUI.Properties.Resources.HandScan_Brightness_Tooltip_Text;

            // A test pattern is preselected but the combo stays disabled.
            comboBoxCaptureTest.SelectedIndex = 0;
            comboBoxCaptureTest.Enabled = false;

            sbScanner.IsHandheldMode();

            UpdateUI();
        }

        /// <summary>
        /// Detaches the five engine handlers subscribed in the constructor, so the engine no longer
        /// calls into this disposed control.
        /// </summary>
        void HHSettingCtrl_Disposed(object sender, EventArgs e)
        {
            EngineHandler.HandScanStarted -= EngineHandler_OnHandScanStarted;
            EngineHandler.HandScanEnd -= EngineHandler_OnHandScanEnd;
            EngineHandler.HandScanRemovePreviewEvent -= EngineHandler_OnHandScanRemovePreviewEvent;
            EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
            EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
        }

        private void OnScannerSettingChanged(string _scannerID)
        {
            // Setting changes are raised for every scanner, so only events for this control's
            // scanner ID go on.
            if (_scannerID != scannerID)
                return;

            // BeginInvoke re-posts the whole call to the UI thread asynchronously, and this call
            // returns so the body runs only once, on that thread.
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(() => OnScannerSettingChanged(_scannerID));
                return;
            }

            try
            {
                ignoreEvents = true;
            }
            finally
            {
                ignoreEvents = false;
            }

            // The flag has already been cleared here; UpdateExposureUI raises and clears it
            // itself.
            UpdateExposureUI();
        }


        private void OnHandScanStarted()
        {
            // While a hand scan runs, the pattern and both sliders are locked. They are re-enabled
            // by OnHandScanRemovePreviewEvent, not by the scan end.
            comboPattern.Enabled = false;
            trackBarHandScanBrightness.Enabled = false;
            trackBarHandScanGain.Enabled = false;
        }

        void EngineHandler_OnHandScanStarted()
        {
            if (EngineHandler.InvokeRequired)
            {
                // Invoke is synchronous, so the engine thread waits until the controls are
                // disabled.
                EngineHandler.Invoke(() => EngineHandler_OnHandScanStarted());
                return;
            }
            OnHandScanStarted();
        }

        private void OnHandScanEnd()
        {
        }

        void EngineHandler_OnHandScanEnd()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(() => EngineHandler_OnHandScanEnd());
                return;
            }
            OnHandScanEnd();
        }

        private void OnHandScanRemovePreviewEvent()
        {
            // Check if the scanner is not connected anymore
            if (sbScanner == null || !sbScanner.IsConnected())
                return;

            // Controls come back only while the scanner is still connected; otherwise they stay
            // disabled.
            comboPattern.Enabled = true;
            trackBarHandScanBrightness.Enabled = true;
            trackBarHandScanGain.Enabled = true;
        }

        void EngineHandler_OnHandScanRemovePreviewEvent()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(() => EngineHandler_OnHandScanRemovePreviewEvent());
                return;
            }
            OnHandScanRemovePreviewEvent();
        }

        void scanner_StatusChanged(string _scannerID)
        {
            if (_scannerID != scannerID)
                return;
            // A connection change rebuilds the pattern list and reloads the exposure values.
            UpdateUI();
        }

        void UpdateUI()
        {
            if (sbScanner == null)
                return;

            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(() => UpdateUI());
                return;
            }

            UpdateProjectorUI();
            UpdateExposureUI();
            // The capture test panel is shown only for GigE scanners.
            panelCaptureTest.Visible = sbScanner.IsGigEScanner();
        }

        bool IsConnected()
        {
            return (sbScanner != null) && sbScanner.IsConnected();
        }

        void UpdateProjectorUI()
        {
            try
            {
                ignoreEvents = true;

                int index = comboPattern.SelectedIndex;
                // The list is cleared and refilled on each refresh. The raised flag keeps the
                // SelectedIndexChanged handler from sending a pattern to the scanner meanwhile.
                comboPattern.Properties.Items.Clear();
                comboPattern.Text = string.Empty;
                bool enabled = (sbScanner != null) && sbScanner.IsConnected();
                comboPattern.Enabled = enabled;
                if (enabled)
                {
                    comboPattern.Properties.Items.AddRange(sbScanner.GetPatternNames());
                    string patternName = sbScanner.GetPattern();
                    // The scanner's current pattern is shown by text and then applied to the
                    // scanner again.
                    comboPattern.Text = patternName;
                    sbScanner.SetPattern(patternName);
                }
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        void UpdateExposureUI()
        {
            try
            {
                ignoreEvents = true;

                // Same scaling as in the constructor: a gamma of 0.5 shows as 50 on the slider.
                int gamma = (int)(sbScanner.gamma * 100);
                trackBarHandScanBrightness.EditValue = gamma;

                float exposure, iso, gain;
                sbScanner.GetCameraGain(out exposure, out iso, out gain);
                trackBarHandScanGain.EditValue = (int)(gain * 100);

            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Event handler for setting pattern.
        /// </summary>
        void EventHandler_SetPattern()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(() => EventHandler_SetPattern());
                return;
            }
            // SelectedItem is cast with as, so a non-string or empty selection passes null.
            base.scanner.SetPattern(comboPattern.SelectedItem as string);
        }

        private void comboPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips changes made by UpdateProjectorUI and runs only when the base scanner exists.
            if ((ignoreEvents) || (base.scanner == null))
                return;

            EventHandler_SetPattern();
        }

        private void HHSettingCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible || sbScanner == null)
                return;
            UpdateUI();
        }

        private void trackBarHandScanGain_EditValueChanged(object sender, EventArgs e)
        {
            if (sbScanner == null)
                return;
            // This reverses the constructor's scaling: slider 250 gives gain 2.5.
            float val = (float)trackBarHandScanGain.Value / 100.0f;
            sbScanner.SetCameraGain(val);
        }

        private void trackBarHandScanBrightness_EditValueChanged(object sender, EventArgs e)
        {
            if (sbScanner == null)
                return;
            // The slider range 20 to 100 maps to gamma 0.2 to 1.0; for example, 75 gives 0.75.
            float val = (float)trackBarHandScanBrightness.Value;
            val /= 100.0f;
            sbScanner.gamma = (double)val;
        }

        private void SBHHSettingCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            // Disabled child controls do not raise their own mouse events, so the parent finds the
            // child under the pointer and shows that child's tooltip itself.
            Control c = GetChildAtPoint(e.Location);

            if (c != null)
            {
                // Is this control disabled
                if (!c.Enabled && _currentToolTipControl == null)
                {
                    // Show the tooltip for this control
                    string tt = _toolTip.GetToolTip(c);
                    // The tip is placed at the control's right edge, 5 pixels below its bottom.
                    // _currentToolTipControl keeps it from being shown again on each mouse move.
                    _toolTip.Show(tt, c, c.Width, (c.Height + 5));
                    _currentToolTipControl = c;
                }
            }
            else
            {
                // When the pointer is over no child, the open tip is hidden and the tracker is
                // reset, so the next disabled control can show its tip.
                if (_currentToolTipControl != null)
                    _toolTip.Hide(_currentToolTipControl);
                _currentToolTipControl = null;
            }
        }

        private void buttonTestCapture_Click(object sender, EventArgs e)
        {
            if (ignoreEvents || sbScanner == null)
                return;

            // The flag blocks a second click from starting another capture while this one runs.
            ignoreEvents = true;

            bool _videoRunning = sbScanner.IsVideoRunning();
            // Live video is stopped before the exposure test and is not restarted here.
            if (_videoRunning) sbScanner.StopVideo();
            List<Bitmap> images = sbScanner.ScanExposureTest(false);

            // A null result or fewer than two images ends the test without updating the view; the
            // flag is cleared first so the button works again.
            if (images == null || images.Count < 2)
            {
                ignoreEvents = false;
                return;
            }

            for (int i = 0; i < images.Count; i++)
            {
                // Each image goes to the live-view slot matching its position in the list.
                EngineHandler.CallUpdateLiveView(i, images[i]);
            }

            ignoreEvents = false;
        }

        private void comboBoxCaptureTest_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index is stored in the engine's default settings as the test capture
            // pattern.
            ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern =
                comboBoxCaptureTest.SelectedIndex;
        }
    }
}
