/*
 * A settings panel for one scanner that shows connection state, serial, model, firmware,
 * calibration state and the Z filter, and lets the user change the device's network address,
 * upload firmware, fetch a rotary calibration file and toggle the handheld feature. Engine events,
 * loading and becoming visible start UpdateUIAsynch, which runs off the UI thread and then
 * re-enters UpdateUI on it through EngineHandler.BeginInvoke. Network and firmware controls appear
 * only for GigE scanners. Z-filter spinner edits are written to the scanner, except while UpdateUI
 * fills the spinners under ignoreEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Common;
using CommonUI;

namespace ScanboxUI
{
    public partial class SBCalibrationCtrl : PluggableScannerBaseUI.ScannerCtrl
    {
        /// <summary>
        /// Raised while UpdateUI writes the spinner values, so the spinners' change handlers do not
        /// send those values back to the scanner.
        /// </summary>
        private bool ignoreEvent = false;
        /// <summary>
        /// While true, UpdateUIAsynch returns at once and starts no refresh.
        /// </summary>
        private bool pauseActiveUI = false;

        public SBCalibrationCtrl(string scannerID) : base(scannerID)
        {
            InitializeComponent();

            this.scannerID = scannerID;

            var scanner = this.scanner;
            // These engine-wide events carry every scanner's changes and the handlers filter by
            // scannerID; disposing removes them so a disposed control is no longer called.
            Common.EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;
            Common.EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;

            Common.EngineHandler.NewScanner += EngineHandler_NewScanner;
            this.Disposed += disposing;
        }

        public void disposing(object sender, EventArgs e)
        {
            Common.EngineHandler.CalibrationUpdate -= EngineHandler_CalibrationUpdate;
            Common.EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;

            Common.EngineHandler.NewScanner -= EngineHandler_NewScanner;
        }


        private void EngineHandler_CalibrationUpdate(Common.EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // A null scanner ID is a broadcast and is accepted. Only RefreshHealthInfo starts a
            // refresh, so the RefreshNetworkInfo events this control raises after an address
            // change do not refresh it here.
            if ((_scannerID != null) && (_scannerID != scannerID))
                return;

            if (state != Common.EngineHandler.CalibrationEventState.RefreshHealthInfo)
                return;

            UpdateUIAsynch();
        }

        private void scanner_StatusChanged(string _scannerID)
        {
            if (_scannerID != scannerID)
                return;

            UpdateUIAsynch();
        }

        private void EngineHandler_NewScanner()
        {
            try
            {
                // NewScanner carries no ID, so the check runs on whatever scanner this control is
                // bound to; only an SBScanner whose model was not allowed at connect gets the
                // unsupported-model error.
                var scanner = this.scanner as ScanboxEngine.SBScanner;
                if (scanner == null)
                    return;

                if (!scanner.scannerAllowed)
                {
                    Report.Error(Common.Resources.Errors.ScannerModelUnsupported);
                }
            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.Exception, ex.Message);
                return;
            }
        }
        
        private void SBCalibrationCtrl_Load(object sender, EventArgs e)
        {
            UpdateUIAsynch();
        }

        private void SBCalibrationCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;

            UpdateUIAsynch();
        }
        private void UpdateUIAsynch()
        {
            if (pauseActiveUI)
                return;

            // The work runs on a thread-pool task; UpdateUI marshals itself back to the UI thread
            // before touching any control.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                UpdateScannerInfo();
                UpdateUI(true);
            });
        }
        private void UpdateScannerInfo()
        {
            var scanner = this.scanner as ScanboxEngine.SBScanner;
        }

        private void UpdateHealthInfo()
        {
            var scanner = this.scanner as ScanboxEngine.SBScanner;


        }

        private string GetIPAddressText()
        {
            // The fixed first three parts in the label and the editable last part are joined into
            // one dotted address.
            return labelScannerIPUpperMask.Text + ipEdit.Text;
        }

        private void UpdateIPAddressTexts(string ipString)
        {
            // An empty address clears both fields, as does one that does not split into exactly
            // four dotted parts. For a.b.c.d the label shows a.b.c. and the edit box d; the parts
            // are not checked to be numbers.
            if (ipString.Length == 0)
            {
                labelScannerIPUpperMask.Text = "";
                ipEdit.Text = "";
                return;
            }

            string[] parts = ipString.Split('.');
            if (parts.Length != 4)
            {
                labelScannerIPUpperMask.Text = "";
                ipEdit.Text = "";
                return;
            }

            labelScannerIPUpperMask.Text = parts[0] + "." + parts[1] + "." + parts[2] + ".";
            ipEdit.Text = parts[3];
        }

        private void UpdateUI(bool updateEditableFields)
        {
            // Called from the task thread, it queues itself on the UI thread and returns, and the
            // body then runs there.
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(() => this.UpdateUI(updateEditableFields));
                return;
            }

            try
            {
                // The network edit state follows the manual checkbox first, even when the scanner
                // is not an SBScanner.
                updateNetworkEnabled();

                var scanner = this.scanner as ScanboxEngine.SBScanner;
                if (scanner == null)
                    return;

                bool isConnected = scanner.IsConnected();
                if (isConnected)
                {
                    scannerStatusValue.Text = "Connected";
                } else
                {
                    scannerStatusValue.Text = "Disconnected";
                }

                // Because IsGigEScanner needs a connection, a disconnected scanner of any kind
                // takes this branch and loses its firmware and network controls.
                if (!scanner.IsGigEScanner())
                {
                    firmwareVersionLabel.Visible = false;
                    versionValue.Text = "";

                    // Hide Networkings
                    networkingGroup.Visible = false;

                    // Hide update firmware button
                    button_UpdateFirmware.Visible = false;

                } else
                {
                    firmwareVersionLabel.Visible = true;
                    versionValue.Text = scanner.Version;

                    button_UpdateFirmware.Visible = true;
                    button_UpdateFirmware.Enabled = isConnected;

                    networkingGroup.Visible = isConnected;
                    if (scanner.IsConnected())
                    {
                        UpdateIPAddressTexts(scanner.ipAddr);
                        // The subnet field shows a fixed value; it is never read back and
                        // updateNetworkEnabled keeps it disabled.
                        subnetEdit.Text = "255.255.255.0";
                    }
                    else
                    {
                        UpdateIPAddressTexts("");
                    }
                }



                serialValue.Text = scanner.Serial;
                modelValue.Text = scanner.Model;

                if (scanner.IsCalibrated())
                    labelCalibratedValue.Text = "Yes";
                else
                {
                    labelCalibratedValue.Text = "No";
                }

                spinZFar.Enabled = isConnected && scanner.IsCalibrated();
                spinZNear.Enabled = isConnected && scanner.IsCalibrated();

                double FilterNear = 0.0;
                double FilterFar = 0.0;

                // The Z filter is loaded only under the same condition that enables the spinners,
                // connected and calibrated.
                if (isConnected && scanner.IsCalibrated())
                {
                    ignoreEvent = true;
                    scanner.GetZFilter(ref FilterNear, ref FilterFar);
                    spinZNear.Value = (decimal)FilterNear;
                    spinZFar.Value = (decimal)FilterFar;
                    ignoreEvent = false;
                }

                UpdateActiveUI();
            }
            catch (Exception ee)
            {
                Report.Error(ee.Message);
            }
        }
        private void UpdateActiveUI()
        {
            // Nothing happens while the control is hidden; the visibility handler refreshes it
            // once shown.
            if (!this.Visible)
                return;

            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(UpdateActiveUI);
                return;
            }

            try
            {
                var scanner = this.scanner as ScanboxEngine.SBScanner;

                if (scanner == null)
                    return;

                if (!scanner.IsConnected())
                    return;
            }
            catch (Exception e1)
            {
                Report.Error(e1.Message);
            }
        }


        private string FormatNum(double value)
        {
            // One decimal with group separators in the current culture: 1234.56 gives 1,234.6
            // under an English culture.
            return string.Format("{0:n1}", value);
        }

        private double BytesToMegabytes(double value)
        {
            // Divides by a decimal million, not by 2 to the 20th: 2,500,000 gives 2.5.
            return value / 1000000.0;
        }

        private void updateFirmwareButton_Click(object sender, EventArgs e)
        {
            AutoUpdate();
        }

        /// <summary>
        /// Downloads the rotary calibration file for the scanner's serial into rotaryCalibFullPath
        /// after creating the Calib folder under the scanner directory; any failure, including a
        /// missing file, gives one generic error without the exception's text.
        /// </summary>
        private void downloadRotaryCalibratinonFileButton_Click(object sender, EventArgs e)
        {
            var scanner = this.scanner as ScanboxEngine.SBScanner;

            string downloadURL = string.Format("http://www.scanner-vendor.example/FS3DInternal/G3Calibration/{0}/calibRotary.xml", scanner.Serial);
            System.Net.WebClient wc = new System.Net.WebClient();
            try
            {
                System.IO.Directory.CreateDirectory(this.scanner.Dir + @"\Calib");

                wc.DownloadFile(downloadURL, this.scanner.rotaryCalibFullPath);
                Report.Success(Common.Resources.Messages.RotaryCalibrationLoadSuccess);
            }
            catch (Exception ex1)
            {
                Report.Error(Common.Resources.Errors.RotaryCalibrationLoadFail);
            }
        }

        private void AutoUpdate()
        {
        }



        /// <summary>
        /// Mono on Linux does not implement PrefixOrigin: there every IPv4 address counts as manually set.
        /// </summary>
        private static bool IsManual(UnicastIPAddressInformation ip)
        {
            try { return ip.PrefixOrigin == PrefixOrigin.Manual; }
            catch (NotImplementedException) { return true; }
        }

        private bool findIPAddressConflict(string ipAddr)
        {
            // Only wired Ethernet adapter types are gathered, skipping any whose name contains
            // bluetooth in any case.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            List<NetworkInterface> ethernets = new List<NetworkInterface>();
            foreach (NetworkInterface n in nics)
            {
                switch (n.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Ethernet:
                    case NetworkInterfaceType.Ethernet3Megabit:
                    case NetworkInterfaceType.FastEthernetT:
                    case NetworkInterfaceType.FastEthernetFx:
                    case NetworkInterfaceType.GigabitEthernet:
                        if (n.Name.IndexOf("bluetooth", StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            ethernets.Add(n);
                        }
                        break;
                }
            }
            bool hasConflict = false;
            foreach (NetworkInterface n in ethernets)
            {
                // DHCP adapters are skipped, as are IPv6 and non-manual addresses; a conflict is
                // an exact text match with a remaining address, so only this computer's own static
                // adapters are checked, not other hosts.
                if (n.GetIPProperties().GetIPv4Properties().IsDhcpEnabled == false)
                {
                    foreach (UnicastIPAddressInformation item in n.GetIPProperties().UnicastAddresses)
                    {
                        if (item.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && IsManual(item))
                        {
                            if (item.Address.ToString().Equals(ipAddr))
                            {
                                hasConflict = true;
                                // The inner break leaves the address loop, and the hasConflict
                                // test below then leaves the adapter loop, so the search stops at
                                // the first match.
                                break;
                            }
                        }
                    }
                    if (hasConflict)
                    {
                        break;
                    }
                }
            }
            return hasConflict;
        }

        private void applyNetworkButton_Click(object sender, EventArgs e)
        {
            var scanner = this.scanner as ScanboxEngine.SBScanner;
            // The address is read before the confirmation, then checked against this computer's
            // static adapter addresses, and sent to the device only if no adapter holds it.
            string ip = GetIPAddressText();
            
            // Ask if the user wants to apply this change
            DialogResult dlgRes = LORBELIXMsg.ShowYesNo("Are you sure to change the IP Address? You have to restart the scanner to take the effect");
            if (dlgRes != DialogResult.Yes)
            {
                return;
            }

            //Check to see if anyone uses this IP address
            bool isInConflict = findIPAddressConflict(ip);
            if (isInConflict) {
            	LORBELIXMsg.ShowOK(string.Format("IP Address Conflict detected. {0} is being used by one of the Ethernet adapters. Please use other addresses.", ip));
            	return;
            }

            // Apply the IP address change
            bool res = scanner.SetIPAddress(ip);

            if (res)
            {
            	LORBELIXMsg.ShowOK("Succesfully changed scanner's network configuration. Please restart the scanner to change it.");
            }
            else
            {
            	LORBELIXMsg.ShowOK("Failed to change network configuration");
            }

            // A refresh event is raised whatever the outcome.
            Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.RefreshNetworkInfo, scannerID);
        }

        private void AutoNetwork()
        {
            Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.RefreshNetworkInfo, scannerID);
        }

        private void manualNetworkCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            updateNetworkEnabled();
        }

        private void updateNetworkEnabled()
        {
            bool isEnabled = manualNetworkCheckbox.Checked;

            ipEdit.Enabled = isEnabled;
            // The subnet field is always read-only; the address edit and apply button follow the
            // manual checkbox.
            subnetEdit.Enabled = false;
            applyNetworkButton.Enabled = isEnabled;
        }


        private bool IsValidFirmwareFile(FileStream fs)
        {
		// A file passes only if it is non-empty, its name has the expected prefix and a .zip
		// extension in any case, the archive opens and passes the extractor's check, and it lists
		// an Arm_Controller entry; any exception counts as invalid.
		if (fs == null || 0 == fs.Length) {
			return false;	
		}
    	try {
    		string fileName = System.IO.Path.GetFileName(fs.Name);
    		if (false == fileName.StartsWith("Melraria", StringComparison.InvariantCultureIgnoreCase) ||
    			false == fileName.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase)) {
    			return false;
    		}
			
    		using (MemoryStream ms = new MemoryStream())
    		{
    			fs.CopyTo(ms);
    			// The position goes back to the start because the caller reads the same stream for
    			// the upload after this check.
    			fs.Position = 0;
    			SevenZip.SevenZipExtractor extractor = new SevenZip.SevenZipExtractor(ms,"<ARCHIVE_PASSWORD>");
    			if (false == extractor.Check()) {
    				return false;	
    			}
    			return extractor.ArchiveFileNames.Contains("Arm_Controller");
    		}
    	} catch {
    		return false;	
    	}
    }

    private void button_UpdateFirmware_Click(object sender, EventArgs e)
    {
        var scanner = this.scanner as ScanboxEngine.SBScanner;
        OpenFileDialog openFileDialog1 = new OpenFileDialog();
        openFileDialog1.Multiselect = false;
        openFileDialog1.Filter = "Zip files (*.zip)|*.zip";
        if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
        {
            using (FileStream ff = new FileStream(openFileDialog1.FileName, System.IO.FileMode.Open))
    		{
    			if (false == IsValidFirmwareFile(ff)) {
    				LORBELIXMsg.ShowOK("Invalid Firmware File");
    				return;
    			}
    			
    			// The whole file is read into memory and uploaded under one fixed name, whatever
    			// the chosen file was called.
    			int size = (int)ff.Length;
		        byte[] fileContents = new byte[size];
		        ff.Read(fileContents, 0, size);
		        bool bDoneUpload = scanner.UploadFile("Melraria.zip", size, fileContents);
		        if (bDoneUpload) {
		            LORBELIXMsg.ShowOK("Successfully update firmware. Please restart ScanBox to apply update.");
		        }
		        else {
		            LORBELIXMsg.ShowOK("Failed to update firmware. Please check the connection and try again.");
		        }
			}
        }
    }

    private void UpdateZFilterValue()
    {
        // Both spinner values are sent together, so a change at either end resends the whole
        // range, which SetZFilter keeps only if the device accepts it.
        var scanner = this.scanner as ScanboxEngine.SBScanner;

        double ZNear = (double)spinZNear.Value;
        double ZFar = (double)spinZFar.Value;

        scanner.SetZFilter(ZNear, ZFar);
    }

    private void spinZNear_EditValueChanged(object sender, EventArgs e)
    {
        if (ignoreEvent) return;
        UpdateZFilterValue();
    }

    private void spinZFar_EditValueChanged(object sender, EventArgs e)
    {
        if (ignoreEvent) return;
        UpdateZFilterValue();
    }

    private void FileOK(object sender, System.ComponentModel.CancelEventArgs e)
    {

    }

    private void buttonResetIPAddress_Click(object sender, EventArgs e)
    {
        var scanner = this.scanner as ScanboxEngine.SBScanner;

        // Starting at the number typed in the edit box, up to five consecutive last parts under
        // the fixed prefix are tried until one is held by no local static adapter. With 20 typed
        // and 20 and 21 in use, 22 is chosen; if all five tries conflict, ip is emptied.
        string baseip = "11.12.13.";
        bool hasConflict = true;
        int useIndex;
        if (!int.TryParse(ipEdit.Text, out useIndex))
        {
            LORBELIXMsg.ShowOK("Invalid IP Address");
            return;
        }
        string ip = "";
        int guardCnt = 0;
        do
        {
            ip = baseip + useIndex;
            hasConflict = findIPAddressConflict(ip);
            useIndex++;
            guardCnt++;
            if (guardCnt >= 5)
            {
                ip = "";
                break;
            }
        } while (hasConflict);

        // Ask if the user wants to apply this change
        DialogResult dlgRes = LORBELIXMsg.ShowYesNo(string.Format("Are you sure to reset the IP Address to 11.12.13.{0} ? You have to restart the scanner to take the effect", useIndex-1));
        if (dlgRes != DialogResult.Yes)
        {
            return;
        }

        // This is only a notice; the change goes ahead after it.
        if (!baseip.Contains(labelScannerIPUpperMask.Text)) 
        {
            LORBELIXMsg.ShowOK("Ethernet Adapter configuration is not the default setting. Please launch Melraria Network Configuration Tool to change the IP Address");
        }
        bool res = false;
        // An empty ip, left after five conflicts, skips the device call and ends in the failure
        // message.
        if (ip != "")
        {
            // Apply the IP address change
            res = scanner.SetIPAddress(ip);
        }

        if (res)
        {
            LORBELIXMsg.ShowOK("Succesfully changed scanner's network configuration. Please restart the scanner to change it.");
        }
        else
        {
            LORBELIXMsg.ShowOK("Failed to change network configuration");
        }

        Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.RefreshNetworkInfo, scannerID);
    }

    private void buttonEnableHandheldFeature_Click(object sender, EventArgs e)
    {
        var scanner = this.scanner as ScanboxEngine.SBScanner;
        
        // Nothing happens when the device lacks the feature. When it is on, it is turned off and
        // the disable message is shown without checking the result; when it is off, it is turned
        // on and a failure is reported as an error.
        if (scanner.GetHandheldFeatureAvailable()) {

            bool res = false;
            if (scanner.GetHandheldFeatureEnable())
            {
                res = scanner.SetHandheldFeatureEnable(false);
                LORBELIXMsg.ShowOK("Disabled handheld mode. Please restart ScanBox to apply update.");
                return;
            }
            else
            {
                res = scanner.SetHandheldFeatureEnable(true);
            }

            if (!res)
            {
                Report.Error("Failed to enable handheld feature");
                return;
            }

            LORBELIXMsg.ShowOK("Enabled handheld mode. Please restart ScanBox to apply update.");
        }
    }

        }
}
