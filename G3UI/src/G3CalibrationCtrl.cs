/*
 * Shows one scanner's details and connection state and manages its network settings. The
 * constructor hooks static EngineHandler events, and the Disposed handler unhooks them. Load,
 * becoming visible, a matching connection change or a completed check all lead to UpdateUIAsynch.
 * That method starts a background task, and the task re-posts UpdateScannerInfo and UpdateUI
 * through EngineHandler.BeginInvoke so the controls are touched on that thread. The allowWarnings
 * and pauseActiveUI fields are read on every refresh and decide whether the firmware warning is
 * shown and whether a refresh runs at all.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Net;
using System.IO;

using DevExpress.XtraEditors;

using Common;
using CommonUI;

using G3Engine;
using PluggableScannerBaseUI;
using System.Threading.Tasks;

namespace G3UI
{
    public partial class G3CalibrationCtrl : ScannerCtrl
    {
        public G3CalibrationCtrl(string scannerID) : base(scannerID)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.scannerID = scannerID;

            EngineHandler.CalibrationUpdate += new EngineHandler.CalibrationEventHandler(EngineHandler_CalibrationUpdate);
            EngineHandler.ScannerConnectionChanged += new EngineHandler.ScannerEventHandler(scanner_ConnectionChanged);

            EngineHandler.NewScanner += new EngineHandler.NewScannerEventHandler(EngineHandler_NewScanner);

            // The EngineHandler events are static and hold a reference to this control, so they
            // must be unhooked when it is disposed, or their handlers keep running against a
            // disposed control.
            this.Disposed += new EventHandler(disposing);
        }

        public void disposing(object sender, EventArgs e)
        {
            // Removing a newly built delegate works because delegate equality compares the target
            // and the method, not the delegate instance.
            EngineHandler.CalibrationUpdate -= new EngineHandler.CalibrationEventHandler(EngineHandler_CalibrationUpdate);
            EngineHandler.ScannerConnectionChanged -= new EngineHandler.ScannerEventHandler(scanner_ConnectionChanged);
            EngineHandler.NewScanner -= new EngineHandler.NewScannerEventHandler(EngineHandler_NewScanner);
        }

        /// <summary>
        /// When true, UpdateUIAsynch returns at once and no refresh is scheduled.
        /// </summary>
        private bool pauseActiveUI = false;

        private void EngineHandler_CalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // A null ID is a broadcast that every control accepts; any other ID must match this
            // control's scanner.
            if (_scannerID != null && _scannerID != scannerID)
                return;

            switch (state)
            {
                // Only ChecksComplete is handled. Other states are ignored, including
                // ApplyingNetworkSettings, which this control raises itself.
                case EngineHandler.CalibrationEventState.ChecksComplete:
                    allowWarnings = true;
                    UpdateUIAsynch();
                    break;
            }
        }

        /// <summary>
        /// Starts false, so the firmware status label stays hidden until checks complete or the
        /// connection changes. Once true it is never reset.
        /// </summary>
        private bool allowWarnings = false;

        void scanner_ConnectionChanged(String _scannerID)
        {
            // Unlike the calibration handler, a null ID does not count as a broadcast here.
            if (_scannerID != scannerID)
                return;

            allowWarnings = true;
            this.UpdateUIAsynch();
        }

        private void ShowFirmwareVersionUnmatched()
        {
            if (EngineHandler.InvokeRequired)
            {
                // Invoke runs synchronously, so the caller waits until the warning has been
                // reported.
                EngineHandler.Invoke(delegate
                {
                    ShowFirmwareVersionUnmatched();
                });
                return;
            }

            string missMatchedFirmware = String.Format(Common.Resources.Warnings.FirmwareVersionMismatched, scanner.ScannerName, Engine.GetSdkVersion());
            Common.Report.Warning(missMatchedFirmware);
        }

        private void EngineHandler_NewScanner()
        {
            try
            {
                // Any scanner that is not a G3Scanner is skipped without reporting anything.
                G3Scanner g3Scanner = scanner as G3Scanner;

                if (g3Scanner == null)
                    return;

                if (!g3Scanner.scannerAllowed)
                {
                    Common.Report.Error(Common.Resources.Errors.ScannerModelUnsupported);
                }
            }
            catch (Exception ex)
            {
                Common.Report.Error(Common.Resources.Errors.Exception, ex.Message);
            }
        }

        #region events

        private void G3CalibrationCtrl_Load(object sender, EventArgs e)
        {
            UpdateUIAsynch();
        }

        private void G3CalibrationCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                UpdateUIAsynch();
            }
        }
        #endregion

        private void UpdateUIAsynch()
        {
            if (pauseActiveUI)
                return;

            // The task only hands work back. UpdateScannerInfo and UpdateUI each post themselves
            // through BeginInvoke and return, so they run later in the order they were posted.
            Task.Factory.StartNew(() =>
            {
                UpdateScannerInfo();
                UpdateUI(true);
            });
        }

        private void UpdateScannerInfo()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(delegate
                {
                    UpdateScannerInfo();
                });
                return;
            }
        }

        private void UpdateHealthInfo()
        {
        }

        /// <summary> 
        /// Updates user interface with the current state of the sensor
        /// </summary>
        /// <param name="updateEditableFields">determines whether the editable fields are updated</param>
        private void UpdateUI(bool updateEditableFields)
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(delegate
                {
                    UpdateUI(updateEditableFields);
                });
                return;
            }

            try
            {
                // Runs before the scanner checks, so the network fields follow the checkboxes even
                // when there is no G3 scanner.
                updateNetworkEnabled();

                G3Scanner gScanner = scanner as G3Scanner;

                if (gScanner == null)
                    return;

                // For a disallowed model the whole control is disabled, and the method returns
                // before any status field is filled.
                if (gScanner.scannerAllowed == false)
                {
                    labelScannerStatus.Visible = false;

                    labelScannerStatus.Font = CommonUI.UIUtility.AlertFont;
                    labelScannerStatus.ForeColor = CommonUI.UIUtility.AlertColor;

                    this.Enabled = false;

                    return;
                }

                bool isConnected = gScanner.IsConnected();

                bool maint = gScanner.IsMaintainable();
                bool firmCurrent = gScanner.IsFirmwareCurrent();
                bool discoverable = gScanner.isDiscoverable;

                // For example, a maintainable scanner with out-of-date firmware still hides the
                // label until allowWarnings has been set.
                labelScannerStatus.Visible = (maint) && !firmCurrent && allowWarnings;

                if (labelScannerStatus.Visible == true)
                {
                    // Connected shows the "recommended" text in the warning style. Disconnected
                    // shows the "required" text in the alert style.
                    if (isConnected)
                    {
                        labelScannerStatus.Text = CommonUI.Properties.Resources.FIRMWARE_UPDATE_RECOMMENDED;

                        labelScannerStatus.Font = CommonUI.UIUtility.WarningFont;
                        labelScannerStatus.ForeColor = CommonUI.UIUtility.WarningColor;
                    }
                    else
                    {
                        labelScannerStatus.Text = CommonUI.Properties.Resources.FIRMWARE_UPDATE_REQUIRED;

                        labelScannerStatus.Font = CommonUI.UIUtility.AlertFont;
                        labelScannerStatus.ForeColor = CommonUI.UIUtility.AlertColor;
                    }
                }

                button_NetworkConfig.Enabled = discoverable;

                if (isConnected)
                    scannerStatusValue.Text = "Connected";
                else
                    scannerStatusValue.Text = "Disconnected";

                if (gScanner.acceleratorEnabled)
                    acceleratorStatusValue.Text = "On";
                else
                    acceleratorStatusValue.Text = "Off";

                // "A_B" becomes "A B". A null or whitespace model is passed through unchanged, so
                // Replace is never called on null.
                modelValue.Text = string.IsNullOrWhiteSpace(gScanner.Model) ? gScanner.Model : (gScanner.Model).Replace('_', ' ');
                versionValue.Text = gScanner.FirmwareVersion;
                serialValue.Text = gScanner.Serial;

                UpdateActiveUI();
            }
            catch (Exception ex)
            {
                Common.Report.Error(ex.Message);
            }
        }

        private void UpdateActiveUI()
        {
            // A hidden control skips this work. VisibleChanged triggers a full refresh when the
            // control is shown again.
            if (this.Visible == false)
                return;

            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(new Action(UpdateActiveUI));
                return;
            }

            try
            {
                G3Scanner gScanner = scanner as G3Scanner;

                if (gScanner == null)
                    return;

                bool isConnected = gScanner.IsConnected();
            }
            catch (Exception ex)
            {
                Common.Report.Error(ex.Message);
            }
        }

        private string FormatNum(double value)
        {
            // Formats with one decimal place and the current culture's group separator, e.g.
            // 1234.56 becomes "1,234.6" under an English culture.
            return String.Format("{0:n1}", value);
        }

        private double BytesToMegabytes (double value)
        {
            // Divides by decimal megabytes, not 2^20: 2,500,000 becomes 2.5.
            return value / 1e6;
        }

        private void updateFirmwareButton_Click(object sender, EventArgs e)
        {
        }

        private void downloadRotaryCalibratinonFileButton_Click(object sender, EventArgs e)
        {
            G3Scanner gScanner = scanner as G3Scanner;
            string downloadFilePath = string.Format("http://calibration.example/G3Calibration/{0}/calibRotary.xml", gScanner.Serial);

            WebClient webClient = new WebClient();
            try
            {
                // The Calib folder is created first because the download writes a file into it.
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(scanner.Dir + @"\Calib");
                webClient.DownloadFile(downloadFilePath, scanner.rotaryCalibFullPath);

                Common.Report.Success(Common.Resources.Messages.RotaryCalibrationLoadSuccess);
            }
            catch (Exception)
            {
                // Any failure is reported with the same fixed message, and the exception detail is
                // dropped.
                Common.Report.Error(Common.Resources.Errors.RotaryCalibrationLoadFail);
            }
        }

        private void AutoUpdate()
        {
        }

        private void applyNetworkButton_Click(object sender, EventArgs e)
        {
            // Raises ApplyingNetworkSettings tagged with this scanner's ID. This control's own
            // CalibrationUpdate handler ignores that state.
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ApplyingNetworkSettings, scannerID);
        }

        private void button_NetworkConfig_Click(object sender, EventArgs e)
        {
            G3Scanner gScanner = scanner as G3Scanner;

            // Video is stopped only when the scanner is connected and running. The job below
            // restarts video whenever the scanner ends up connected, so video can be running
            // afterwards even if it was off before.
            if (gScanner.IsConnected() && gScanner.IsVideoRunning())
            {
                gScanner.StopVideo();
            }

            G3NetworkConfig g3networkconfig = new G3NetworkConfig();
            // ShowDialog blocks until the dialog closes, so the reconnect below always uses
            // whatever settings were chosen.
            g3networkconfig.ShowDialog(this, gScanner);

            UnabortableJob job = new UnabortableJob(() =>
            {
                gScanner.OnConnect();

                if (gScanner.IsConnected())
                {
                    gScanner.StartVideo();
                }
            });
            // The reconnect and video restart run inside ProcessingProgress with the
            // scanner-connect captions. The UI refresh is requested only after perform returns.
            Utility.ProcessingProgress.perform(job, Common.Resources.Messages.ScannerConnectCaption, Common.Resources.Messages.ScannerConnectText);

            UpdateUIAsynch();
        }

        private void AutoNetwork()
        {
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ApplyingNetworkSettings, scannerID);
        }

        /// <summary>
        /// Only the DHCP state is considered here: the address fields are editable exactly when
        /// DHCP is unchecked, whatever manualNetworkCheckbox says.
        /// </summary>
        private void dhcpCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            bool useDhcp = dhcpCheckEdit.Checked;

            ipEdit.Enabled = !useDhcp;
            subnetEdit.Enabled = !useDhcp;
            gatewayEdit.Enabled = !useDhcp;
        }

        private void updateDHCPEnabled()
        {
            bool useDhcp = dhcpCheckEdit.Checked;

            ipEdit.Enabled = !useDhcp;
            subnetEdit.Enabled = !useDhcp;
            gatewayEdit.Enabled = !useDhcp;
        }

        private void manualNetworkCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            updateNetworkEnabled();
        }

        /// <summary>
        /// Manual unchecked disables everything. Manual checked with DHCP checked enables the DHCP
        /// box and Apply but leaves the address fields disabled. Manual checked with DHCP unchecked
        /// enables all of them.
        /// </summary>
        private void updateNetworkEnabled()
        {
            bool checkBoxValue = manualNetworkCheckbox.Checked;
            bool dhcpValue = dhcpCheckEdit.Checked;

            dhcpCheckEdit.Enabled = checkBoxValue;
            ipEdit.Enabled = (checkBoxValue && !dhcpValue);
            subnetEdit.Enabled = (checkBoxValue && !dhcpValue);
            gatewayEdit.Enabled = (checkBoxValue && !dhcpValue);
            applyNetworkButton.Enabled = checkBoxValue;
        }
    }
}
