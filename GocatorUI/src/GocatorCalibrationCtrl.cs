using Common;
using CommonUI;
using GocatorEngine;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GocatorUI
{
    /// <summary>
    /// Gocator Calibration Control is a UI class that allows for calibration and 
    /// configuration of the Gocator products.
    /// </summary>
    public partial class GocatorCalibrationCtrl : PluggableScannerBaseUI.ScannerCtrl
    {
        // data retrieved from the scanner 
        private GocatorEngine.GocatorScanner.NetworkInfo netInfo;
        private GocatorEngine.GocatorScanner.SensorHealth health;
        private double maxTemperature;
        private string status;
        private bool isDiscoverable;
        // used to prevent the UI from updating itself when performing an important operation
        private bool pauseActiveUI;
        // used to prevent the warning and alert labels from showing when the control first opens
        private bool allowWarnings;
        
        /// <summary>
        /// Constructor to set up the UI and the event datastreams
        /// </summary>
        /// <param name="scannerID">The ID value for the scanner the UI needs a reference to</param>
        public GocatorCalibrationCtrl(string scannerID)
            : base(scannerID)
        {
            InitializeComponent();
            GocatorScanner scanner = this.scanner as GocatorScanner;
            if (scanner != null)
            {
                scanner.HealthUpdate += UpdateHealthInfo;
            }
            EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;
            EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
            EngineHandler.NewScanner += EngineHandler_NewScanner;
            this.Disposed += disposing;
        }


        /// <summary>
        /// Removes the Event Handlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void disposing(object sender, EventArgs e)
        {
            EngineHandler.CalibrationUpdate -= EngineHandler_CalibrationUpdate;
            EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
            EngineHandler.NewScanner -= EngineHandler_NewScanner;
            GocatorScanner gocatorScanner = this.scanner as GocatorScanner;
            if (gocatorScanner != null) gocatorScanner.HealthUpdate -= UpdateHealthInfo;
        }

        /// <summary>
        /// Updates the UI if the calibration status changes.
        /// </summary>
        /// <param name="state">The event that trigered the calibration event handler.</param>
        /// <param name="_scannerID">The ID of the scanner that changed.</param>
        private void EngineHandler_CalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // A null ID is treated as a broadcast to every panel; an ID for another scanner is
            // ignored.
            if (_scannerID != null && _scannerID != this.scannerID) return;
            // Only DATA_CONNECT refreshes here. The ROW_UPDATE raised after update, address and
            // auto-configure actions does not reach this handler's refresh path.
            if (state != EngineHandler.CalibrationEventState.DATA_CONNECT) return;
            // Warnings stay hidden until a real connect or status event arrives, so the panel does
            // not flash alerts while it opens.
            allowWarnings = true;
            UpdateUIAsynch();
        }

        /// <summary>
        /// Updates the UI if the scanner status changes.
        /// </summary>
        /// <param name="_scannerID">The ID of the scanner that changed status.</param>
        private void scanner_StatusChanged(string _scannerID)
        {
            // Unlike the calibration handler, a null ID never matches here unless this.scannerID
            // is also null.
            if (_scannerID != this.scannerID) return;
            allowWarnings = true;
            UpdateUIAsynch();
        }

        /// <summary>
        /// Checks scanner data after scanner is connected.
        /// </summary>
        private void EngineHandler_NewScanner()
        {
            try
            {
                GocatorScanner scanner = this.scanner as GocatorScanner;
                if (scanner == null) return;
                if (!scanner.scannerAllowed)
                {
                    Report.Error(Common.Resources.Errors.ScannerModelUnsupported);
                    return;
                }
                // A sensor that can be found on the network but not maintained is offered
                // auto-configuration first. This check uses the isDiscoverable value from the last
                // refresh, which may be stale.
                if (!scanner.IsMaintainable() && isDiscoverable)
                {
                    AutoNetwork();
                }
                // Maintainable but not connected is the case UpdateUI reports as "firmware update
                // required", so the update is offered straight away.
                if (scanner.IsMaintainable() && !scanner.IsConnected())
                {
                    AutoUpdate();
                }
            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.Exception, ex.Message);
            }
        }

        /// <summary>
        /// Update scanner info when control loaded.
        /// </summary>
        private void GocatorCalibrationCtrl_Load(object sender, EventArgs e)
        {
            UpdateUIAsynch();
        }

        /// <summary>
        /// Update scanner info when control visibility changes.
        /// </summary>
        private void GocatorCalibrationCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                UpdateUIAsynch();
            }
        }

        /// <summary>
        /// Calls a thread to update data and the UI as well as the threads call back function.
        /// </summary>
        private void UpdateUIAsynch()
        {
            // Refreshes are skipped while a firmware or network operation has the flag set, so an
            // update in progress does not trigger extra refreshes.
            if (pauseActiveUI) return;
            // Reading network info and status can block on the sensor, so it runs on a worker
            // task; UpdateUI then marshals back to the UI thread.
            Task.Factory.StartNew(() =>
            {
                UpdateScannerInfo();
                UpdateUI(true);
            });
        }

        /// <summary>
        /// Gets latest info from scanner.
        /// </summary>
        private void UpdateScannerInfo()
        {
            GocatorScanner gocatorScanner = this.scanner as GocatorScanner;
            if (gocatorScanner == null) return;
            // The return value says whether the sensor answered discovery; netInfo may be left
            // null when it did not, which UpdateUI checks.
            isDiscoverable = gocatorScanner.GetNetworkInfo(out netInfo);
            status = gocatorScanner.Status;
        }

        /// <summary>
        /// Gets latest info from the scanner HDI.
        /// </summary>
        private void UpdateHealthInfo()
        {
            GocatorScanner gocatorScanner = this.scanner as GocatorScanner;
            if (gocatorScanner == null) return;
            // Called from the scanner's HealthUpdate event, which can fire on any thread; only the
            // read-only health display is refreshed, never the editable fields.
            health = gocatorScanner.Health;
            maxTemperature = gocatorScanner.MaxTemperature;
            UpdateUI(false);
        }

        /// <summary>
        /// Updates the UI
        /// </summary>
        /// <param name="updateEditableFields">Used to prevent the changes in data from resetting the UI fields.</param>
        private void UpdateUI(bool updateEditableFields)
        {
            // Update UI
            if (EngineHandler.InvokeRequired)
            {
                // Health updates and the worker task from UpdateUIAsynch both land here off the UI
                // thread, so the call is re-posted through EngineHandler's dispatcher and this
                // pass returns without touching any control.
                EngineHandler.BeginInvoke(
                    new Action(delegate ()
                    {
                        UpdateUI(updateEditableFields);
                    }));
                return;
            }
            try
            {
                // Disable if the scanner isn't supported to prevent changes in unsupported scanners.
                updateNetworkEnabled();
                GocatorScanner gocatorScanner = this.scanner as GocatorScanner;
                if (gocatorScanner == null) return;
                bool supportedScanner = gocatorScanner.scannerAllowed;
                if(!supportedScanner)
                {
                    labelScannerStatus.Text = GocatorUI.Properties.Resources.UNSUPPORTED_SCANNER;
                    labelScannerStatus.Visible = true;
                    labelScannerStatus.Font = UIUtility.AlertFont;
                    labelScannerStatus.ForeColor = UIUtility.AlertColor;
                    // Disabling the whole control blocks every button and field for a model the
                    // engine does not allow.
                    this.Enabled = false;
                    return;
                }
                // Show scanner status (new, recognized, connected)
                bool warn_connected = gocatorScanner.IsConnected();
                bool FWEnabled = gocatorScanner.IsMaintainable();
                bool FWCurrent = gocatorScanner.IsFirmwareCurrent();
                // The auto-network button and the "configuration required" alert are offered only
                // when the sensor is discoverable but not maintainable, so firmware and network
                // actions are never enabled at the same time.
                bool IPEnabled = !FWEnabled && isDiscoverable;
                // Shows the fw update recommended/required label
                labelScannerStatus.Visible = (FWEnabled && (!FWCurrent) && allowWarnings);
                if (labelScannerStatus.Visible)
                {
                    // A connected sensor with old firmware still works, so the message is only a
                    // recommendation; an unconnected one cannot be used until updated, so it
                    // becomes a required alert.
                    if(warn_connected)
                    {
                        labelScannerStatus.Text = CommonUI.Properties.Resources.FIRMWARE_UPDATE_RECOMMENDED;
                        labelScannerStatus.Font = UIUtility.WarningFont;
                        labelScannerStatus.ForeColor = UIUtility.WarningColor;
                    }
                    else
                    {
                        labelScannerStatus.Text = CommonUI.Properties.Resources.FIRMWARE_UPDATE_REQUIRED;
                        labelScannerStatus.Font = UIUtility.AlertFont;
                        labelScannerStatus.ForeColor = UIUtility.AlertColor;
                    }
                }
                updateFirmwareButton.Enabled = FWEnabled;
                autoNetworkButton.Enabled = IPEnabled;
                if (!labelScannerStatus.Visible) // firmware warning not shown
                {
                    labelScannerStatus.Visible = IPEnabled && allowWarnings; // ip unreachable
                    if(labelScannerStatus.Visible)
                    {
                        labelScannerStatus.Text = GocatorUI.Properties.Resources.CONFIGURATION_REQUIRED;
                        labelScannerStatus.Font = UIUtility.AlertFont;
                        labelScannerStatus.ForeColor = UIUtility.AlertColor;
                    }
                }
                if(!labelScannerStatus.Visible)
                {
                    labelScannerStatus.Visible = gocatorScanner.poorConnection;
                    if (gocatorScanner.poorConnection)
                    {
                        labelScannerStatus.Text = GocatorUI.Properties.Resources.POOR_CONNECTION;
                        labelScannerStatus.Font = UIUtility.WarningFont;
                        labelScannerStatus.ForeColor = UIUtility.WarningColor;
                    }
                }
                // Show network info
                if (netInfo != null)
                {
                    // Health ticks pass false so a periodic refresh never overwrites an address
                    // the operator is typing; only full refreshes reload the fields from the
                    // sensor.
                    if (updateEditableFields)
                    {
                        ipEdit.Text = netInfo.IPAddress;
                        subnetEdit.Text = netInfo.SubnetMask;
                        gatewayEdit.Text = netInfo.Gateway;
                        dhcpCheckEdit.Checked = netInfo.UseDHCP;
                    }
                }
                bool manualCheck = manualNetworkCheckbox.Checked;
                // Enable/disable network controls
                dhcpCheckEdit.Enabled = isDiscoverable && manualCheck;
                ipEdit.Enabled = isDiscoverable && !dhcpCheckEdit.Checked && manualCheck;
                subnetEdit.Enabled = isDiscoverable && !dhcpCheckEdit.Checked && manualCheck;
                gatewayEdit.Enabled = isDiscoverable && !dhcpCheckEdit.Checked && manualCheck;
                applyNetworkButton.Enabled = isDiscoverable && manualCheck;

                // Show sensor info
                modelValue.Text = string.IsNullOrWhiteSpace(gocatorScanner.Model) ? gocatorScanner.Model : gocatorScanner.Model.Replace('_', ' ');
                versionValue.Text = gocatorScanner.Version;
                serialValue.Text = gocatorScanner.Serial;

                UpdateActiveUI();
            }
            catch (Exception e)
            {
                Report.Error(e.Message);
            }
        }

        /// <summary>
        /// Updates only the info that will change while the statistics browser is open.
        /// </summary>
        private void UpdateActiveUI()
        {
            // Skipping work while hidden keeps the frequent health ticks cheap; VisibleChanged
            // forces a full refresh once the panel is shown again.
            if (!this.Visible)      // Don't bother to update UI if control isn't visible
                return;

            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(
                    new Action(UpdateActiveUI));
                return;
            }
            try
            {
                GocatorScanner gocatorScanner = this.scanner as GocatorScanner;
                if (gocatorScanner == null) return;
                bool warn_connected = gocatorScanner.IsConnected();
                // Update scanner status line
                if (!String.IsNullOrWhiteSpace(status))
                {
                    statusValue.Text = status;
                }
                // Update sensor health
                bool showHealthStats = GocatorUI.Properties.Settings.Default.Calibrating_ShowHealthStatistics;
                healthGroup.Visible = showHealthStats;
                if (showHealthStats && health != null)
                {
                    // Health values are cached from the last report, so each shown figure falls
                    // back to N/A while the sensor is disconnected.
                    firmwareVersionLabel.Text = warn_connected ? health.FirmwareVersion : Common.Resources.Messages.UI_NA;
                    fireSyncVersionLabel.Text = warn_connected ? health.FireSyncVersion : Common.Resources.Messages.UI_NA;
                    temperatureLabel.Text = warn_connected ? (health.Temperature) + Common.Resources.Messages.Unit_Celsuis : Common.Resources.Messages.UI_NA;

                    // Reset first so the red highlight clears once the temperature drops back to
                    // the limit or below.
                    temperatureLabel.ResetForeColor();
                    if (warn_connected && health.Temperature > maxTemperature)
                    {
                        temperatureLabel.ForeColor = System.Drawing.Color.Red;
                    }

                    // Memory
                    memoryIndicator.Properties.Maximum = (int)health.MemoryCapacity;
                    memoryIndicator.EditValue = (int)health.MemoryUsed;
                    memoryIndicator.ToolTip = 
                        warn_connected ? String.Format(Common.Resources.Messages.UI_XofYMegabytes, FormatNum(BytesToMegabytes(health.MemoryUsed)), FormatNum(BytesToMegabytes(health.MemoryCapacity))) : Common.Resources.Messages.UI_NA;

                    // Storage
                    storageIndicator.Properties.Maximum = (int)health.StorageCapacity;
                    storageIndicator.EditValue = (int)health.StorageUsed;
                    storageIndicator.ToolTip = warn_connected ? String.Format(Common.Resources.Messages.UI_XofYMegabytes, FormatNum(BytesToMegabytes(health.StorageUsed)), FormatNum(BytesToMegabytes(health.StorageCapacity))) : Common.Resources.Messages.UI_NA;

                    // CPU
                    cpuIndicator.EditValue = (int)health.CpuUsed;
                    cpuIndicator.ToolTip = warn_connected ? health.CpuUsed + "%" : Common.Resources.Messages.UI_NA;

                    // Network
                    networkIndicator.Properties.Maximum = (int)health.NetOutCapacity;
                    networkIndicator.EditValue = (int)health.NetOutUsed;
                    networkIndicator.ToolTip =
                        warn_connected ? String.Format(Common.Resources.Messages.UI_XofYMBPerSecond, FormatNum(BytesToMegabytes(health.NetOutUsed)), FormatNum(BytesToMegabytes(health.NetOutCapacity))) : Common.Resources.Messages.UI_NA;

                    // Uptime
                    TimeSpan uptime = TimeSpan.FromSeconds(health.Uptime);
                    // Days are shown unpadded and the rest two digits each, e.g. 93784 s is
                    // "1d:02h:03m:04s".
                    uptimeLabel.Text = warn_connected ? String.Format("{0:d'd:'hh'h:'mm'm:'ss's'}", uptime) : Common.Resources.Messages.UI_NA;

                    // State
                    stateLabel.Text = warn_connected ? health.CurrentState : Common.Resources.Messages.UI_NA;

                    // Camera Errors
                    camera1FrameErrorsLabel.Text = ((warn_connected) && (health.CameraErrorCount.Length > 0)) ? health.CameraErrorCount[0].ToString() : Common.Resources.Messages.UI_NA;
                    camera1FrameDropsLabel.Text = ((warn_connected) && (health.CameraDropCount.Length > 0)) ? health.CameraDropCount[0].ToString() : Common.Resources.Messages.UI_NA;
                    camera2FrameErrorsLabel.Text = ((warn_connected)&&(health.CameraErrorCount.Length > 1)) ? health.CameraErrorCount[1].ToString() : Common.Resources.Messages.UI_NA;
                    camera2FrameDropsLabel.Text = ((warn_connected)&&(health.CameraDropCount.Length > 1)) ? health.CameraDropCount[1].ToString() : Common.Resources.Messages.UI_NA;

                    // Inbound and Outbound Message Drops
                    messageInDropsLabel.Text = warn_connected ? health.MessageInDrops.ToString() : Common.Resources.Messages.UI_NA;
                    messageOutDropsLabel.Text = warn_connected ? health.MessageOutDrops.ToString() : Common.Resources.Messages.UI_NA;
                }
            }
            catch (Exception e)
            {
                Report.Error(e.Message);
            }
        }

        /// <summary>
        /// Formats double to one decimal place.
        /// </summary>
        /// <param name="value">The value to be formatted</param>
        /// <returns>The double rounded to one decimal place</returns>
        private string FormatNum(double value)
        {
            return String.Format("{0:n1}", value);
        }
        /// <summary>
        /// Converts double from Bytes to Megabytes
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>The double converted to Megabytes.</returns>
        private double BytesToMegabytes(double value)
        {
            // Decimal megabytes, so 2,500,000 bytes gives 2.5 and FormatNum shows "2.5".
            return value / 1000000;
        }

        /// <summary>
        /// Calls AutoUpdate
        /// </summary>
        private void updateFirmwareButton_Click(object sender, EventArgs e)
        {
            AutoUpdate();
        }

        /// <summary>
        /// Call the engine to update scanner firmware.
        /// </summary>
        private void AutoUpdate()
        {
            if (CommonUI.LORBELIXMsg.ShowOKCancel(Common.Resources.Messages.UpdatePrompt) != DialogResult.OK)
                return;

            try
            {
                pauseActiveUI = true;
                // A bundled upgrade file next to the assembly is used when present; otherwise the
                // operator is asked to pick one, and cancelling is reported as a failed upgrade.
                string filePath = Path.Combine(Paths.CallingAssemblyPath(), GocatorEngine.Properties.Settings.Default._UpgradeFileName);
                if (!File.Exists(filePath))
                {
                    OpenFileDialog resultsDialog = new OpenFileDialog();
                    resultsDialog.DefaultExt = "dat";
                    resultsDialog.Filter = CommonUI.Properties.Resources.HDIDataFileFilter;

                    if (resultsDialog.ShowDialog() != DialogResult.OK)
                    {
                        Report.Error(Common.Resources.Errors.UpgradeFailed);
                        return;
                    }
                    filePath = resultsDialog.FileName;
                }
                // This runs on the UI thread, so the panel is unresponsive until the engine call
                // returns.
                Engine.UpdateScanner(scanner.ScannerName, filePath);
            }
            finally
            {
               // Cleared in finally so a failed or cancelled operation cannot leave refreshes
               // paused.
               pauseActiveUI = false;
            }
            // Update the UI instantly
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ROW_UPDATE, scannerID);
        }

        /// <summary>
        /// Calls the engine to the configure the scanner network address.
        /// </summary>
        private void applyNetworkButton_Click(object sender, EventArgs e)
        {
            try
            {
                pauseActiveUI = true;
                // The address fields are sent as typed; with DHCP checked they are disabled but
                // still passed along.
                Engine.SetScannerAddress(scanner.ScannerName, ipEdit.Text, subnetEdit.Text, gatewayEdit.Text, dhcpCheckEdit.Checked);
            }
            finally
            {
                pauseActiveUI = false;
            }
            // Update the UI instantly
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ROW_UPDATE, scannerID);
        }

        /// <summary>
        /// Calls AutoNetwork.
        /// </summary>
        private void autoNetworkButton_Click(object sender, EventArgs e)
        {
            AutoNetwork();
        }

        /// <summary>
        /// Calls the engine to auto config network settings on the scanner.
        /// </summary>
        private void AutoNetwork()
        {
            if (CommonUI.LORBELIXMsg.ShowOKCancel(Common.Resources.Messages.NetworkAutoConfigurePrompt) != DialogResult.OK)
                return;
            try
            {
                pauseActiveUI = true;
                Engine.AutoConfigureNetwork(scanner.ScannerName);
            }
            finally
            {
                pauseActiveUI = false;
            }
            // Update the UI instantly
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ROW_UPDATE, scannerID);
        }

        /// <summary>
        /// Updates network controls if the dhcp checkbox value changes.
        /// </summary>
        private void dhcpCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            bool dhcp = dhcpCheckEdit.Checked;
            // Only DHCP is checked here; the manual-entry and discoverability checks are applied
            // again on the next full refresh.
            ipEdit.Enabled = !dhcp;
            subnetEdit.Enabled = !dhcp;
            gatewayEdit.Enabled = !dhcp;
        }

        /// <summary>
        /// Updates  the network controls to what they should be with DHCP.
        /// </summary>
        private void updateDHCPEnabled()
        {
            bool dhcp = dhcpCheckEdit.Checked;
            ipEdit.Enabled = !dhcp;
            subnetEdit.Enabled = !dhcp;
            gatewayEdit.Enabled = !dhcp;
        }

        /// <summary>
        /// Updates the network controls to what they should be with manual entry.
        /// </summary>
        private void manualNetworkCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            updateNetworkEnabled();
        }

        /// <summary>
        /// Updates the network controls
        /// </summary>
        private void updateNetworkEnabled()
        {
            bool manual = manualNetworkCheckbox.Checked;
            bool dhcp = dhcpCheckEdit.Checked;
            // Manual entry unlocks the network fields; with DHCP on, the address fields stay
            // locked because the sensor takes its address from the network.
            dhcpCheckEdit.Enabled = manual;
            ipEdit.Enabled = manual && !dhcp;
            subnetEdit.Enabled = manual && !dhcp;
            gatewayEdit.Enabled = manual && !dhcp;
            applyNetworkButton.Enabled = manual;
        }

    }
}
