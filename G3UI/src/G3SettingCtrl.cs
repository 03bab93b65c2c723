/*
 * Shows and edits the live settings of one scanner: its test pattern, its exposure and its frame
 * rate. UpdateUI reads values from the scanner when the control is built, when the engine reports
 * a connection or setting change for this scanner ID, and when the control becomes visible. User
 * edits flow back through the change handlers to UpdateScannerExposure, UpdateScannerFrameRate or
 * SetPattern. The ignoreEvents flag, and detaching handlers during UpdateUI, keep the code's own
 * writes to the editors from being sent back as edits. An HDR setting switches between one
 * exposure box and a low/high pair, and the editors are disabled while this scanner scans.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common;
using Common.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using G3Engine;
using PluggableScannerBase;
using PluggableScannerBaseUI;

namespace G3UI
{
    public partial class G3SettingCtrl :
        ScannerCtrl
    {
        /// <summary>
        /// Null when the base scanner is not a G3Scanner, which is why many methods below return
        /// early on a null check.
        /// </summary>
        protected G3Scanner G3Scanner => scanner as G3Scanner;

        /// <summary>
        /// The trackbar holds integers, so frame rates are kept as thousandths: 29.97 becomes 29970
        /// on the bar and is divided by this again when sent or shown.
        /// </summary>
        const double framerateScale = 1000.0;

        /// <summary>
        /// Set while the code writes to the editors. The pattern and exposure handlers and both
        /// exposure refresh methods return at once while it is true, so a write by the code is not
        /// taken as a user edit and the refreshes cannot re-enter each other.
        /// </summary>
        bool ignoreEvents;

        /// <summary>
        /// Time of the last frame rate sent during a drag; it starts at DateTime.MinValue, so the
        /// first change is always sent.
        /// </summary>
        DateTime lastFrameRateSetTime;
        /// <summary>
        /// Copy of the HDR setting taken by CheckHDREnabled; decides whether UpdateScannerExposure
        /// reads the single box or the low/high pair.
        /// </summary>
        bool HDREnabled;

        G3SettingCtrl() : this(null)
        {
        }

        /// <summary>
        /// InitializeComponent must run first because the context menu and UpdateUI use the
        /// controls it creates.
        /// </summary>
        public G3SettingCtrl(string _scannerID) : base(_scannerID)
        {
            InitializeComponent();
            comboBoxExposure.ContextMenu = UI.CreateExposureContextMenu(_scannerID);
            UpdateUI();

            // Every handler here that receives a scanner ID returns without acting when the ID is
            // another scanner's.
            EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
            EngineHandler.ScannerPreSettingChange += OnScannerPreSettingChanged;
            EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;
            EngineHandler.DimTriggered += OnDimEvent;

            EngineHandler.EngineShutdown += OnEngineShutdown;
            EngineHandler.ScanStarted += onScanStarted;
            EngineHandler.ScanEnd += onScanEnd;

            // scanner_Disposed undoes each subscription made below and above.
            Disposed += scanner_Disposed;
            // Watched so that turning the HDR setting on or off switches the exposure editors
            // while the control is open.
            PluggableScannerBase.Properties.Settings.Default.PropertyChanged += DefaultOnPropertyChanged;
        }

        void OnScannerPreSettingChanged(string scannerId)
        {
            if (scannerId != scannerID)
            { return; }
        }

        void OnScannerSettingChanged(string scannerId)
        {
            if (scannerId != scannerID)
            { return; }

            // A setting change reported by the engine for this scanner is reloaded into the
            // editors.
            UpdateUI();
        }

        void scanner_StatusChanged(string _scannerID)
        {
            if (_scannerID != scannerID)
            { return; }

            UpdateUI();
        }

        /// <summary>
        /// Unsubscribes from every engine and settings event the constructor attached, so those
        /// handler lists stop holding this control once it is disposed.
        /// </summary>
        void scanner_Disposed(object sender, EventArgs e)
        {
            ShutDown();
            EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
            EngineHandler.EngineShutdown -= OnEngineShutdown;
            EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
            EngineHandler.ScannerPreSettingChange -= OnScannerPreSettingChanged;
            EngineHandler.DimTriggered -= OnDimEvent;
            EngineHandler.ScanStarted -= onScanStarted;
            EngineHandler.ScanEnd -= onScanEnd;
            PluggableScannerBase.Properties.Settings.Default.PropertyChanged -= DefaultOnPropertyChanged;
        }

        void OnEngineShutdown(object sender, EventArgs eventArgs)
        {
            ShutDown();
        }

        void ShutDown()
        {
        }

        /// <summary>
        /// Detaches the editor handlers so UpdateUI can refill and set the editors without change
        /// events sending values to the scanner. Removing a handler that is not attached has no
        /// effect, so this can run before RegisterEventhandlers ever has.
        /// </summary>
        void RemoveEventHandlers()
        {
            // Engine Exposure
            comboBoxExposure.EditValueChanged -= comboBoxExposure_EditValueChanged;                    
            comboBoxExposure.SelectedIndexChanged -= comboBoxExposure_SelectedIndexChanged;

            comboBoxLowExposure.EditValueChanged -= comboBoxLowExposure_EditValueChanged;
            comboBoxLowExposure.SelectedIndexChanged -= comboBoxLowExposure_SelectedIndexChanged;

            comboBoxHighExposure.EditValueChanged -= comboBoxHighExposure_EditValueChanged;
            comboBoxHighExposure.SelectedIndexChanged -= comboBoxHighExposure_SelectedIndexChanged;

            // Pattern.
            comboPattern.SelectedIndexChanged -= comboPattern_SelectedIndexChanged;

            // Frame rate.
            frameRateTrackBar.EditValueChanged -= frameRateTrackBar_EditValueChanged;
            frameRateTrackBar.KeyUp -= frameRateTrackBar_OnRelease;
            frameRateTrackBar.MouseUp -= frameRateTrackBar_OnRelease;
        }

        /// <summary>
        /// Reattaches the handlers removed by RemoveEventHandlers; UpdateUI calls it only once the
        /// editors hold the scanner's values.
        /// </summary>
        void RegisterEventhandlers()
        {
            // Engine Exposure
            comboBoxExposure.EditValueChanged += comboBoxExposure_EditValueChanged;
            comboBoxExposure.SelectedIndexChanged += comboBoxExposure_SelectedIndexChanged;

            comboBoxLowExposure.EditValueChanged += comboBoxLowExposure_EditValueChanged;
            comboBoxLowExposure.SelectedIndexChanged += comboBoxLowExposure_SelectedIndexChanged;

            comboBoxHighExposure.EditValueChanged += comboBoxHighExposure_EditValueChanged;
            comboBoxHighExposure.SelectedIndexChanged += comboBoxHighExposure_SelectedIndexChanged;

            // Pattern.
            comboPattern.SelectedIndexChanged += comboPattern_SelectedIndexChanged;

            // Frame rate.
            frameRateTrackBar.EditValueChanged += frameRateTrackBar_EditValueChanged;
            frameRateTrackBar.KeyUp += frameRateTrackBar_OnRelease;
            frameRateTrackBar.MouseUp += frameRateTrackBar_OnRelease;
        }


        /// <summary>
        /// Reloads the editors from the scanner. When InvokeRequired is true it re-runs itself
        /// through EngineHandler.Invoke. With no G3 scanner, or a disconnected one, it returns and
        /// leaves the editors as they were.
        /// </summary>
        void UpdateUI()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(new Action(UpdateUI));
                return;
            }

            if (G3Scanner == null)
            { return; }

            bool connected = scanner.IsConnected();

            if (connected == false)
            { return; }

            // Handlers stay detached until RegisterEventhandlers near the end, so the combo
            // refills and trackbar writes below are not echoed back.
            RemoveEventHandlers();

            // Pattern.
            try
            {
                ignoreEvents = true;

                comboPattern.Properties.Items.Clear();
                comboPattern.Properties.Items.AddRange(scanner.GetPatternNames());

                int selectedIndex = comboPattern.Properties.Items.IndexOf(G3Scanner.GetPattern());
                // IndexOf gives -1 when the scanner's pattern is not in the list; both that and
                // index 0 select the first entry. Example: with three names and the current one at
                // index 2, index 2 is selected; a missing name gives -1 and selects 0.
                comboPattern.SelectedIndex = selectedIndex > 0 && selectedIndex < comboPattern.Properties.Items.Count ? selectedIndex : 0;
                comboPattern.Enabled = connected;
            }
            finally
            {
                ignoreEvents = false;
            }

            // Exposure.
            CheckHDREnabled();
            // Both the single box and the HDR pair are refilled, so whichever one is visible is
            // current.
            UpdateExposureUI(true);
            UpdateExposureUI_HDR(true);
            // Frame rate.
            double min = 0;
            double current = 0;
            double max = 0;
            // On false the trackbar keeps its earlier range and value.
            if (scanner.GetFrameRateInfo(out min, out current, out max))
            {
                // Example: min 1.5, current 30 and max 25 become 1500, 30000 and 25000. The int
                // casts then drop any fraction, and current is clamped to 25000 before it reaches
                // the bar.
                min *= framerateScale;
                current *= framerateScale;
                max *= framerateScale;

                // Maximum is set before Minimum. Only a current above the maximum is clamped here;
                // a current below the minimum is not.
                frameRateTrackBar.Properties.Maximum = (int)max;
                frameRateTrackBar.Properties.Minimum = (int)min;

                if (current > max)
                { current = max; }

                frameRateTrackBar.Value = (int)current;
            }

            UpdateFrameRateText();

            // Handlers come back only now, after every editor holds the scanner's values.
            RegisterEventhandlers();
            comboBoxExposure.Enabled = connected;
            frameRateTrackBar.Enabled = connected;
        }

        /// <summary>
        /// Used by onScanEnd. It enables all five editors, including the exposure boxes hidden by
        /// the HDR choice, and does not check the connection.
        /// </summary>
        void EnableUI()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(new Action(EnableUI));
                return;
            }
            frameRateTrackBar.Enabled = true;
            comboPattern.Enabled = true;
            comboBoxExposure.Enabled = true;
            comboBoxLowExposure.Enabled = true;
            comboBoxHighExposure.Enabled = true;
        }

        /// <summary>
        /// Used by onScanStarted so settings cannot be edited during a scan; like EnableUI, it
        /// re-runs itself through EngineHandler.Invoke when InvokeRequired is true.
        /// </summary>
        void DisableUI()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(new Action(DisableUI));
                return;
            }
            frameRateTrackBar.Enabled = false;
            comboPattern.Enabled = false;
            comboBoxExposure.Enabled = false;
            comboBoxLowExposure.Enabled = false;
            comboBoxHighExposure.Enabled = false;
        }

        /// <summary>
        /// Sends the exposure shown in the editors to the scanner, and nothing while the control is
        /// hidden. With HDR on, useHigh picks the mode and both the low and high boxes must parse.
        /// With HDR off, the single box gives the lower bound and the upper bound adds
        /// GetExposureSize: 2.50 with a size of 1.00 gives 2.5 to 3.5.
        /// </summary>
        void UpdateScannerExposure(bool useHigh)
        {
            if (!Visible || G3Scanner == null)
            {
                return;
            }

            if (HDREnabled)
            {
                // The mode is set before parsing, so it changes even when a box then fails to
                // parse and no bounds are sent.
                G3Scanner.SetExposureMode(useHigh);

                double low;
                if (!double.TryParse((string)comboBoxLowExposure.EditValue, out low))
                { return; }

                double high;
                if (!double.TryParse((string)comboBoxHighExposure.EditValue, out high))
                { return; }
                
                scanner.SetExposureBounds(low, high, false);
            }
            else
            {
                // All exposures are low when HDR isn't enabled.
                useHigh = false;
                G3Scanner.SetExposureMode(useHigh);

                double value = 0;
                if (!double.TryParse((string)comboBoxExposure.EditValue, out value))
                { return; }

                scanner.SetExposureBounds(value, value + scanner.GetExposureSize(), false);
            }            
        }

        /// <summary>
        /// Runs on key or mouse release and always sends, so the final position of a drag is not
        /// lost to the throttle in frameRateTrackBar_EditValueChanged.
        /// </summary>
        void frameRateTrackBar_OnRelease(object sender, EventArgs e)
        {
            UpdateScannerFrameRate();
            UpdateFrameRateText();
        }

        /// <summary>
        /// Throttles sends while the thumb moves: a value goes out only once more than 100 ms have
        /// passed since the last send. After a send at 0 ms, a change at 40 ms is skipped and one
        /// at 120 ms is sent. The label follows every change.
        /// </summary>
        void frameRateTrackBar_EditValueChanged(object sender, EventArgs e)
        {
            // Set changes every tenth of a second.
            const double setTimeInterval = 100;
            DateTime nextTime = lastFrameRateSetTime.AddMilliseconds(setTimeInterval);

            if (nextTime < DateTime.Now)
            {
                UpdateScannerFrameRate();
                lastFrameRateSetTime = DateTime.Now;
            }

            UpdateFrameRateText();
        }

        /// <summary>
        /// Converts the trackbar integer back to a rate, e.g. a bar value of 25000 sends 25.0.
        /// </summary>
        void UpdateScannerFrameRate()
        {
            if (!Visible || G3Scanner == null)
            { return; }

            double rateValue = frameRateTrackBar.Value;

            scanner.SetFrameRate(rateValue / framerateScale);
        }

        /// <summary>
        /// Example: a bar value of 29970 shows 29.97 followed by the hertz unit text; the format
        /// always keeps two decimals. Unlike the send, this runs even while hidden.
        /// </summary>
        void UpdateFrameRateText()
        {
            double rateValue = frameRateTrackBar.Value;
            string text = (rateValue / framerateScale).ToString("0.00") + Messages.Unit_Hertz;

            labelFrameRateValue.Text = text;
        }

        // When the exposure changes we need to recalculate the maximum frame rate.
        void UpdateMaximumFrameRate()
        {
            // Unlike UpdateUI, only the maximum and the current value are applied; the minimum is
            // read but not used. Handlers are attached at this point, so setting Value can raise
            // frameRateTrackBar_EditValueChanged.
            double min = 0;
            double current = 0;
            double max = 0;
            if (scanner.GetFrameRateInfo(out min, out current, out max))
            {
                current *= framerateScale;
                max *= framerateScale;

                frameRateTrackBar.Properties.Maximum = (int)max;

                if (current > max)
                { current = max; }

                frameRateTrackBar.Value = (int)current;
            }
        }

        /// <summary>
        /// Live video is paused around SetPattern and resumed right after it. The guard skips the
        /// index change that UpdateUI makes while it rebuilds the list.
        /// </summary>
        void comboPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
            { return; }

            string pattern = (string)comboPattern.EditValue;

            G3Scanner.PauseLiveVideo();
            scanner.SetPattern(pattern);
            G3Scanner.ResumeLiveVideo();
        }
        
        /// <summary>
        /// On becoming visible it first sends the exposure now in the editors, because
        /// UpdateScannerExposure sends nothing while hidden. It then reloads the editors from the
        /// scanner.
        /// </summary>
        void G3SettingCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdateScannerExposure(false);
                UpdateUI();
            }
        }

        /// <summary>
        /// Reads the HDR setting and shows either the single exposure box or the low/high pair,
        /// never both.
        /// </summary>
        void CheckHDREnabled()
        {
            HDREnabled = PluggableScannerBase.Properties.Settings.Default.Scanning_HDR_Enabled;

            if (HDREnabled)
            {
                comboBoxExposure.Visible = false;
                comboBoxLowExposure.Visible = true;
                comboBoxHighExposure.Visible = true;
            }
            else
            {
                comboBoxExposure.Visible = true;
                comboBoxLowExposure.Visible = false;
                comboBoxHighExposure.Visible = false;
            }
        }
        /// <summary>
        /// Acts only on the HDR setting's name. After switching editors it resends the exposure so
        /// the scanner matches the boxes now shown.
        /// </summary>
        void DefaultOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "Scanning_HDR_Enabled")
            {
                CheckHDREnabled();
                UpdateScannerExposure(false);
            }
        }

        void OnDimEvent() { }

        /// <summary>
        /// Compares against the G3 scanner's own ID, unlike the handlers that use the base
        /// scannerID.
        /// </summary>
        void onScanStarted(string _scannerID)
        {
            if (_scannerID != G3Scanner.scannerID)
            { return; }
            DisableUI();
        }

        /// <summary>
        /// Refreshes the single exposure box from the scanner. updateItems true rebuilds the list
        /// from GetScanExposures; false, as the edit handlers pass, only rewrites the value. The
        /// value shown is the scanner's scanExposure, so a typed 2.5 comes back as 2.50.
        /// </summary>
        void UpdateExposureUI(bool updateItems)
        {
            if (ignoreEvents)
            { return; }

            if (G3Scanner == null)
            { return; }

            try
            {
                // Set inside the try so the finally clears it on every exit, including the early
                // return for a null list.
                ignoreEvents = true;
                comboBoxExposure.Enabled = G3Scanner.IsConnected();

                if (updateItems)
                {

                    comboBoxExposure.Properties.Items.Clear();
                    if (comboBoxExposure.Enabled)
                    {
                        var exposureList = G3Scanner.GetScanExposures();

                        // With a null list the box stays empty and its value is not set.
                        if (exposureList == null)
                        {
                            return;
                        }

                        for (var itr = 0; itr < exposureList.Count; itr++)
                        {
                            comboBoxExposure.Properties.Items.Add(exposureList[itr].ToString("0.00"));
                        }
                    }
                }

                // Items and value use the same 0.00 format and current culture as the handlers'
                // double.TryParse, so a shown value parses back to that number.
                comboBoxExposure.EditValue = G3Scanner.scanExposure.ToString("0.00");
            }
            finally
            {
                ignoreEvents = false;
            }
        }
        /// <summary>
        /// HDR counterpart of UpdateExposureUI; both boxes get the same list. The low box shows
        /// scanExposure and the high box scanExposure plus GetExposureSize: 2.00 with a size of
        /// 1.50 shows 2.00 and 3.50.
        /// </summary>
        void UpdateExposureUI_HDR(bool updateItems)
        {
            if (ignoreEvents)
            { return; }

            if (G3Scanner == null)
            { return; }

            // This method has no try/finally, so each return path below clears ignoreEvents
            // itself.
            ignoreEvents = true;

            bool connected = G3Scanner.IsConnected();
            comboBoxLowExposure.Enabled = connected;
            comboBoxHighExposure.Enabled = connected;

            if (updateItems)
            {

                comboBoxLowExposure.Properties.Items.Clear();
                // Text is cleared as well as the list, so no earlier typed value is left in the
                // box.
                comboBoxLowExposure.Text = string.Empty;

                comboBoxHighExposure.Properties.Items.Clear();
                comboBoxHighExposure.Text = string.Empty;

                if (connected)
                {
                    var exposureList = G3Scanner.GetScanExposures();

                    if (exposureList == null)
                    {
                        ignoreEvents = false;
                        return;
                    }

                    for (var itr = 0; itr < exposureList.Count; itr++)
                    {
                        comboBoxLowExposure.Properties.Items.Add(exposureList[itr].ToString("0.00"));
                        comboBoxHighExposure.Properties.Items.Add(exposureList[itr].ToString("0.00"));
                    }
                }
            }

            // The high box value comes from the scanner's state, not from the value last chosen in
            // it.
            double high = G3Scanner.scanExposure + G3Scanner.GetExposureSize();

            comboBoxLowExposure.EditValue = G3Scanner.scanExposure.ToString("0.00");
            comboBoxHighExposure.EditValue = high.ToString("0.00");

            ignoreEvents = false;
        }


        /// <summary>
        /// Handles a pick from the list. The value must parse and be at most
        /// Cameras_General_MaxExposureTime. If so, the exposure is sent and the editors and
        /// frame-rate range are refreshed. Otherwise the text turns red and nothing is sent; with a
        /// maximum of 100, 150 turns red.
        /// </summary>
        void comboBoxExposure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            if (G3Scanner == null) return;

            double value = 0;
            var text = (string)comboBoxExposure.EditValue;

            // Make sure that we can parse the the value, do NOT change the exposure if we can't parse.
            if (double.TryParse(text, out value) &&
                (value <= Common.Properties.Settings.Default.Cameras_General_MaxExposureTime))
            {
                // User changed the value in the drop down list.
                comboBoxExposure.ForeColor = Color.Black;
                // The scanner gets the new exposure first, and the editors are then rewritten from
                // it. The frame-rate range and label are read last, once the scanner holds that
                // exposure.
                UpdateScannerExposure(false);
                UpdateExposureUI(false);
                UpdateExposureUI_HDR(false);
                UpdateMaximumFrameRate();
                UpdateFrameRateText();
            }
            else
            {
                comboBoxExposure.ForeColor = Color.Red;
                // If there is an error on the index change we won't update the value as the index change will always be followed by the value change.
            }
        }

        /// <summary>
        /// Same checks as the index handler, but for typed text; the red colour stays until a later
        /// value passes.
        /// </summary>
        void comboBoxExposure_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            if (G3Scanner == null) return;

            double value = 0;
            var text = (string)comboBoxExposure.EditValue;
            
            // Make sure that we can parse the the value, do NOT change the exposure if we can't parse.
            if (double.TryParse(text, out value) && 
                ( value <= Common.Properties.Settings.Default.Cameras_General_MaxExposureTime ) )
            {
                // User typed a value.
                comboBoxExposure.ForeColor = Color.Black;
                UpdateScannerExposure(false);
                UpdateExposureUI(false);
                UpdateExposureUI_HDR(false);
                UpdateMaximumFrameRate();
                UpdateFrameRateText();
            }
            else
            {
                // If we can't parse show that it is in an error state, but we won't update the exposure.
                comboBoxExposure.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// The low box handlers pass useHigh false, so in HDR mode the mode is set to false before
        /// the low and high bounds are sent.
        /// </summary>
        void comboBoxLowExposure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            if (G3Scanner == null) return;

            double value = 0;
            var text = (string)comboBoxLowExposure.EditValue;

            // Make sure that we can parse the the value, do NOT change the exposure if we can't parse.
            if (double.TryParse(text, out value) &&
                ( value <= Common.Properties.Settings.Default.Cameras_General_MaxExposureTime))
            {
                // User changed the value in the drop down list.
                comboBoxLowExposure.ForeColor = Color.Black;
                UpdateScannerExposure(false);
                UpdateExposureUI(false);
                UpdateExposureUI_HDR(false);
                UpdateMaximumFrameRate();
                UpdateFrameRateText();
            }
            else
            {
                comboBoxLowExposure.ForeColor = Color.Red;
                // If there is an error on the index change we won't update the value as the index change will always be followed by the value change.
            }
        }

        void comboBoxLowExposure_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            if (G3Scanner == null) return;

            double value = 0;
            var text = (string)comboBoxLowExposure.EditValue;

            // Make sure that we can parse the the value, do NOT change the exposure if we can't parse.
            if (double.TryParse(text, out value) && 
                (value <= Common.Properties.Settings.Default.Cameras_General_MaxExposureTime))
            {
                // User typed a value.
                comboBoxLowExposure.ForeColor = Color.Black;
                UpdateScannerExposure(false);
                UpdateExposureUI(false);
                UpdateExposureUI_HDR(false);
                UpdateMaximumFrameRate();
                UpdateFrameRateText();
            }
            else
            {
                // If we can't parse show that it is in an error state, but we won't update the exposure.
                comboBoxLowExposure.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Only the high box handlers pass useHigh true; with HDR off, UpdateScannerExposure sets
        /// it back to false.
        /// </summary>
        void comboBoxHighExposure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            if (G3Scanner == null) return;

            double value = 0;
            var text = (string)comboBoxHighExposure.EditValue;

            // Make sure that we can parse the the value, do NOT change the exposure if we can't parse.
            if (double.TryParse(text, out value) &&
                ( value <= Common.Properties.Settings.Default.Cameras_General_MaxExposureTime ) )
            {
                // User changed the value in the drop down list.
                comboBoxHighExposure.ForeColor = Color.Black;
                UpdateScannerExposure(true);
                UpdateExposureUI(false);
                UpdateExposureUI_HDR(false);
                UpdateMaximumFrameRate();
                UpdateFrameRateText();
            }
            else
            {
                comboBoxHighExposure.ForeColor = Color.Red;
                // If there is an error on the index change we won't update the value as the index change will always be followed by the value change.
            }
        }

        void comboBoxHighExposure_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            if (G3Scanner == null) return;

            double value = 0;
            var text = (string)comboBoxHighExposure.EditValue;

            // Make sure that we can parse the the value, do NOT change the exposure if we can't parse.
            if (double.TryParse(text, out value) && 
                (value <= Common.Properties.Settings.Default.Cameras_General_MaxExposureTime))
            {
                // User typed a value.
                comboBoxHighExposure.ForeColor = Color.Black;
                UpdateScannerExposure(true);
                UpdateExposureUI(false);
                UpdateExposureUI_HDR(false);
                UpdateMaximumFrameRate();
                UpdateFrameRateText();
            }
            else
            {
                // If we can't parse show that it is in an error state, but we won't update the exposure.
                comboBoxHighExposure.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// The counterpart of onScanStarted: it re-enables the editors when this scanner's scan
        /// ends.
        /// </summary>
        void onScanEnd(string _scannerID)
        {
            if (_scannerID != G3Scanner.scannerID)
            { return; }
            EnableUI();
        }
    }
}
