/*
 * Binds one scanner's projector pattern, brightness, camera exposure and test-capture controls to
 * that scanner, picked by the ID given to the constructor. The constructor sets the brightness
 * range, fills the controls and subscribes to scanner and engine-handler events; those events lead
 * back to UpdateUI and RebuildExposureUI, which redraw the controls from the scanner's state. The
 * shared ignoreEvents flag is raised while code writes to the controls, so that programmatic
 * changes are not sent back to the scanner as user edits. Typed exposure values are parsed,
 * clamped by verifyExposure and then applied through updateScannerExposure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AdvanceEngine;
using PluggableScannerBase;
using PluggableScannerBaseUI;

namespace AdvanceUI
{
    public partial class AdvanceSettingCtrl : AdvanceScannerCtrl
    {
        /// <summary>
        /// Raised while this code fills or edits controls; each UI handler returns early while it
        /// is true, so controls can be refreshed without writing back to the scanner.
        /// </summary>
        private bool ignoreEvents = false;

        public AdvanceSettingCtrl(string _scannerID) : base(_scannerID)
        {
            InitializeComponent();
            // Without a scanner the constructor stops here, so the controls keep their designer
            // defaults and no events are subscribed.
            if (advanceScanner == null) return;
            comboBoxExposure.ContextMenu = UI.CreateExposureContextMenu(_scannerID);

            // Brightness limits are scaled by 100 into integer track bar ticks; for example, a
            // limit of 1.5 becomes 150.
            gammaTrackBar.Properties.Maximum = (int)(PluggableScannerBase.Properties.Settings.Default.Projectors_MaxBrightness * 100);
            gammaTrackBar.Properties.Minimum = (int)(PluggableScannerBase.Properties.Settings.Default.Projectors_MinBrightness * 100);

            // Runs after the range is set, so the gamma value written in UpdateProjectorUI is
            // measured against the configured maximum.
            UpdateUI();

            // Restores the saved test-capture choice; this raises
            // comboBoxCaptureTest_SelectedIndexChanged, which writes the same index back to the
            // settings.
            comboBoxCaptureTest.SelectedIndex = AdvanceUI.Properties.Settings.Default.Scanning_Advance_TestCapture_Pattern;

            // event handler
            advanceScanner.ProjectorChanged += (owner, e) =>
            {
                UpdateUI();
            };
            advanceScanner.CameraChanged += (type, camID) =>
            {
                UpdateUI();
            };

            // These two subscriptions are removed again in AdvanceSettingCtrl_Disposed.
            Common.EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
            Common.EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;
            this.Disposed += AdvanceSettingCtrl_Disposed;
            RebuildExposureUI();
        }

        void AdvanceSettingCtrl_Disposed(object sender, EventArgs e)
        {
            Common.EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
            Common.EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
        }

        /// <summary>
        /// Ignores notifications for other scanners, then re-queues itself on the engine handler's
        /// thread when needed. ignoreEvents stops the SelectedItem assignment from calling
        /// SetPattern back on the scanner.
        /// </summary>
        private void OnScannerSettingChanged(string _scannerID)
        {
            if (_scannerID != scannerID) return;

            if (Common.EngineHandler.InvokeRequired)
            {
                Common.EngineHandler.BeginInvoke(new Action(() => OnScannerSettingChanged(_scannerID)));
                return;
            }

            try
            {
                ignoreEvents = true;
                comboPattern.SelectedItem = scanner.GetPattern();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Runs on a connection change for this scanner and refreshes both the projector controls
        /// and the exposure list.
        /// </summary>
        private void scanner_StatusChanged(string _scannerID)
        {
            if (_scannerID != scannerID) return;
            UpdateUI();
            RebuildExposureUI();
        }

        #region update UI (projector, camera, info)

        /// <summary>
        /// Marshals itself through BeginInvoke when called off the engine handler's thread. It
        /// refreshes only the projector controls; the exposure list is rebuilt separately by
        /// RebuildExposureUI.
        /// </summary>
        private void UpdateUI()
        {
            if (advanceScanner == null) return;
            if (Common.EngineHandler.InvokeRequired)
            {
                Common.EngineHandler.BeginInvoke(new Action(UpdateUI));
                return;
            }

            UpdateProjectorUI();
        }

        /// <summary>
        /// Counts as connected when either camera 0 or camera 1 reports a connection.
        /// </summary>
        private bool IsConnected()
        {
            return (advanceScanner != null && (advanceScanner.IsCameraConnected(0) || advanceScanner.IsCameraConnected(1)));
        }

        /// <summary>
        /// Used to disable the exposure box when either camera's make name is "DShow".
        /// </summary>
        private bool IsDShow()
        {
            if (advanceScanner.camera1 != null && advanceScanner.camera1.makeName.Equals("DShow"))
                return true;
            if (advanceScanner.camera2 != null && advanceScanner.camera2.makeName.Equals("DShow"))
                return true;
            return false;
        }

        /// <summary>
        /// Clears and refills the pattern list and picks a pattern in this order: the scanner's
        /// current pattern name, then the earlier index if it is still in range, then index 0. For
        /// example, an earlier index of 3 with only 2 items gives 0. When no projector is
        /// connected, the list stays empty and both controls are disabled.
        /// </summary>
        private void UpdateProjectorUI()
        {
            try
            {
                ignoreEvents = true;

                int projectorSelection = comboPattern.SelectedIndex;
                comboPattern.Properties.Items.Clear();
                comboPattern.Text = string.Empty;

                bool enabled = (advanceScanner != null && advanceScanner.IsProjectorConnected());
                comboPattern.Enabled = enabled;
                gammaTrackBar.Enabled = enabled;

                if (enabled)
                {
                    comboPattern.Properties.Items.AddRange(advanceScanner.GetPatternNames());
                    string pName = advanceScanner.GetPattern();
                    if (!string.IsNullOrEmpty(pName))
                    {
                        comboPattern.SelectedItem = pName;
                    }
                    else
                    {
                        comboPattern.SelectedIndex = projectorSelection > 0 && projectorSelection < comboPattern.Properties.Items.Count ? projectorSelection : 0;
                    }

                    // Maps scanGamma onto ticks; for example, 0.5 with a maximum of 150 gives 75.
                    gammaTrackBar.Value = (int)(advanceScanner.scanGamma * gammaTrackBar.Properties.Maximum);
                }
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        #endregion

        #region UI event handler (projector)

        /// <summary>
        /// Sends the chosen pattern name to the scanner only when the user makes the change.
        /// </summary>
        private void comboPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents || scanner == null) return;
            scanner.SetPattern(comboPattern.SelectedItem as string);
        }

        private void gammaTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents || advanceScanner == null) return;
            // Inverse of the mapping in UpdateProjectorUI; for example, 75 ticks over a maximum of
            // 150 sets gamma to 0.5.
            advanceScanner.gamma = (double)(gammaTrackBar.Value) / (double)gammaTrackBar.Properties.Maximum;
        }
        #endregion

        #region UI event handler (camera)

        /// <summary>
        /// Formats with three decimals in the current culture, for example 12.5 becomes "12.500";
        /// Double.TryParse reads it back with the same culture.
        /// </summary>
        private string getExposureString(double exposure)
        {
            return exposure.ToString("0.000");
        }

        private void setComboBoxExposureText(double exposure)
        {
            ignoreEvents = true;
            comboBoxExposure.Text = getExposureString(exposure);
            ignoreEvents = false;
        }

        /// <summary>
        /// Disables the box when no camera is connected or a DShow camera is present. A null
        /// exposure list returns with the box left empty, and the finally block still clears
        /// ignoreEvents.
        /// </summary>
        private void RebuildExposureUI()
        {
            try
            {
                ignoreEvents = true;
                comboBoxExposure.Properties.Items.Clear();
                comboBoxExposure.Text = string.Empty;

                comboBoxExposure.Enabled = IsConnected() && !IsDShow();

                if (IsConnected())
                {
                    List<Double> exposureList = advanceScanner.GetValidScanExposures();
                    if (exposureList == null) return;
                    for (int i = 0; i < exposureList.Count; ++i)
                    {
                        comboBoxExposure.Properties.Items.Add(getExposureString(exposureList[i]));
                    }

                    comboBoxExposure.Text = getExposureString(advanceScanner.scanExposure);
                }
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// If the text does not parse, the user is warned, the box is reset to the scanner's
        /// current exposure and parsed again; 0 is returned if that also fails.
        /// </summary>
        private double getExposureValueFromComboBoxExposure()
        {
            double result = 0;
            string text = comboBoxExposure.EditValue as string;
            if (!Double.TryParse(text, out result))
            {
                MessageBox.Show(string.Format("Exposure value should be a floating decimal format"), "Wrong Text");

                setComboBoxExposureText(advanceScanner.scanExposure);
                text = comboBoxExposure.EditValue as string;
                if (!Double.TryParse(text, out result))
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Rejects typed text that does not parse as a number by cancelling the change and trims
        /// accepted text; empty text is let through so the box can be cleared while typing.
        /// </summary>
        private void comboBoxExposure_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (ignoreEvents || advanceScanner == null) return;
            double newValue;

            string value = Convert.ToString(e.NewValue);
            if (!string.IsNullOrEmpty(value))
            {
                e.NewValue = value.Trim();
                e.Cancel = !Double.TryParse(value, out newValue);
            }
        }

        /// <summary>
        /// Closing the drop-down applies the shown value, as LostFocus and Enter do.
        /// </summary>
        private void comboBoxExposure_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            if (ignoreEvents || advanceScanner == null) return;
            ignoreEvents = true;

            double newValue = getExposureValueFromComboBoxExposure();

            updateScannerExposure(newValue);

            ignoreEvents = false;
        }

        private void comboBoxExposure_LostFocus(object sender, EventArgs e)
        {
            if (ignoreEvents || advanceScanner == null) return;
            ignoreEvents = true;

            double newValue = getExposureValueFromComboBoxExposure();

            updateScannerExposure(newValue);

            ignoreEvents = false;
        }

        /// <summary>
        /// Enter applies the value to the scanner. Up and Down change only the shown text by 1, for
        /// example 10.000 to 11.000; the scanner is updated later by Enter, Closed or LostFocus.
        /// </summary>
        private void comboBoxExposure_KeyDown(object sender, KeyEventArgs e)
        {
            if (ignoreEvents || advanceScanner == null) return;

            ignoreEvents = true;
            double newValue = 0;
            if (e.KeyData == Keys.Enter)
            {
                newValue = getExposureValueFromComboBoxExposure();
                updateScannerExposure(newValue);
                e.Handled = true;
                ignoreEvents = false;
                return;
            }

            if (e.KeyData == Keys.Up)
            {
                newValue = getExposureValueFromComboBoxExposure() + 1;
                setComboBoxExposureText(newValue);
                e.Handled = true;
            }
            else if (e.KeyData == Keys.Down)
            {
                newValue = getExposureValueFromComboBoxExposure() - 1;
                setComboBoxExposureText(newValue);
                e.Handled = true;
            }
            ignoreEvents = false;
        }

        /// <summary>
        /// Returns false when the scanner reports 0 for both min and max, and then nothing is
        /// applied. Otherwise an out-of-range value is clamped with a warning; for example, 150
        /// with max 100 becomes 100.
        /// </summary>
        private bool verifyExposure(ref double exp)
        {
            double min, max, current;
            advanceScanner.GetExposureInfo(out min, out current, out max);

            if (min == 0 && max == 0)
                return false;

            if (exp < min)
            {
                MessageBox.Show(string.Format("Exposure cannot be smaller than {0}", min), "Wrong Exposure");
                exp = min;
            }
            else if (exp > max)
            {
                MessageBox.Show(string.Format("Exposure cannot be greater than {0}", max), "Wrong Exposure");
                exp = max;
            }

            return true;
        }

        /// <summary>
        /// Shows the clamped value, sets it on the scanner and then raises the exposure-changed
        /// notification.
        /// </summary>
        private void updateScannerExposure(double exp)
        {
            if (advanceScanner == null) return;

            if (verifyExposure(ref exp))
            {
                setComboBoxExposureText(exp);
                advanceScanner.SetExposure(exp);
                advanceScanner.CallCameraExposureChanged(null);
            }
        }
        #endregion

        /// <summary>
        /// Each time the control becomes visible it turns the scanner's exposure mode off and
        /// refreshes the projector controls.
        /// </summary>
        private void AdvanceSettingCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == false || advanceScanner == null)
                return;

            advanceScanner.SetExposureMode(false);
            UpdateUI();
        }

        /// <summary>
        /// Stops live video before the test scan. The saved pattern index 1 selects the true
        /// variant. Results with fewer than two images are dropped; otherwise image i is sent to
        /// live view i.
        /// </summary>
        private void buttonTestCapture_Click(object sender, EventArgs e)
        {
            if (ignoreEvents || advanceScanner == null) return;
            ignoreEvents = true;

            bool isVideoRunning = advanceScanner.IsVideoRunning();
            if (isVideoRunning) advanceScanner.StopVideo();

            var images = advanceScanner.ScanExposureTest(AdvanceUI.Properties.Settings.Default.Scanning_Advance_TestCapture_Pattern == 1);
            if (images == null || images.Count < 2)
            {
                ignoreEvents = false;
                return;
            }

            for (int i = 0; i < images.Count; ++i)
                Common.EngineHandler.CallUpdateLiveView(i, images[i]);

            ignoreEvents = false;
        }

        /// <summary>
        /// Stores the selected index in the settings that buttonTestCapture_Click reads.
        /// </summary>
        private void comboBoxCaptureTest_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdvanceUI.Properties.Settings.Default.Scanning_Advance_TestCapture_Pattern = comboBoxCaptureTest.SelectedIndex;
        }
    }
}
