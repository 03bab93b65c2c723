/*
 * Lists the wired Ethernet adapters, shows each one's link state and current IPv4 settings, and
 * switches an adapter to static or DHCP addressing by running netsh. DetectAndUpdateInterface
 * rebuilds foundInterfaces and the adapter combo box together, and choosing an adapter then
 * refreshes the "Current Setting" tab and the button states. Choosing a preset fills the "New
 * Setting" fields, and Apply reads them back, calls SetIpAddress or SetDHCP, and rebuilds. A 200
 * ms polling timer and the system's NetworkAvailabilityChanged event both lead into the same
 * rebuild. defaultIpLastDigit is computed during each rebuild and read when the default preset is
 * picked.
 */
using IPAddressControlLib;
using NetworkUtility.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace NetworkUtility
{
    public partial class NetworkUtilityForm : Form
    {
        private string appVersion = "";
        /// <summary>
        /// Polls the adapter list, because NetworkAvailabilityChanged alone does not report every
        /// adapter or status change.
        /// </summary>
        private Timer refreshTimer;
        /// <summary>
        /// Index-aligned with comboBoxInterface.Items: entry i is the adapter whose name is item i.
        /// The handlers index this list with the combo's SelectedIndex, so both must always be
        /// filled together.
        /// </summary>
        private List<NetworkInterface> foundInterfaces = new List<NetworkInterface>();
        /// <summary>
        /// Last octet of the address the default preset suggests. UpdateDefaultIP recomputes it in
        /// steps of 5, starting from 5.
        /// </summary>
        int defaultIpLastDigit = 5;
        public NetworkUtilityForm()
        {
            InitializeComponent();

            appVersion = $"v{Application.ProductVersion.Substring(0, Application.ProductVersion.Length - 2)}";
            Text += " " + appVersion;

            // Runs before the preset is selected. Selecting an adapter here reaches
            // updateApplyButton while the preset index is still -1, so the buttons stay disabled.
            // It also computes defaultIpLastDigit before the default preset uses it below.
            DetectAndUpdateInterface();

            NetworkChange.NetworkAvailabilityChanged += new
                NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

            // A Windows Forms timer, so Tick runs on the UI thread and can touch controls
            // directly.
            refreshTimer = new Timer {Interval = 200};
            refreshTimer.Tick += RefreshTimer_Tick;
            refreshTimer.Start();

            // Selecting index 0 fires comboBoxPreset_SelectedIndexChanged, which fills the
            // new-setting fields with the default preset.
            labelDHCPValue.Text = "";
            if (comboBoxPreset.Items.Count > 0)
                comboBoxPreset.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the same filtered adapter list as DetectAndUpdateInterface and compares it with
        /// foundInterfaces by count, then position by position by Id and OperationalStatus. Any
        /// difference triggers a full rebuild. The two filters must stay identical, or the lists
        /// never match and the form rebuilds on every tick.
        /// </summary>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            List<NetworkInterface> availableInterfaces = new List<NetworkInterface>();
            foreach (var nic in interfaces)
            {
                switch(nic.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Ethernet:
                    case NetworkInterfaceType.Ethernet3Megabit:
                    case NetworkInterfaceType.FastEthernetT:
                    case NetworkInterfaceType.FastEthernetFx:
                    case NetworkInterfaceType.GigabitEthernet:
                        if (nic.Name.IndexOf("bluetooth", StringComparison.OrdinalIgnoreCase) < 0)
                            availableInterfaces.Add(nic);
                        break;
                }
            }

            if (availableInterfaces.Count != foundInterfaces.Count)
            {
                // The handler ignores its arguments, so null is passed for both.
                NetworkChange_NetworkAvailabilityChanged(null, null);
                return;
            }
            for (int i = 0; i < availableInterfaces.Count; i++)
            {
                if (availableInterfaces[i].Id != foundInterfaces[i].Id)
                {
                    NetworkChange_NetworkAvailabilityChanged(null, null);
                    return;
                }
                if (availableInterfaces[i].OperationalStatus != foundInterfaces[i].OperationalStatus)
                {
                    NetworkChange_NetworkAvailabilityChanged(null, null);
                    return;
                }
            }
        }


        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // NetworkAvailabilityChanged is raised on a thread-pool thread, so the rebuild is
            // marshalled onto the UI thread. Both status icons are hidden first and shown again
            // once UpdateCurrentSetting runs for the selection.
            BeginInvoke(new Action(() => {
                pictureBoxStatusRed.Visible = false;
                pictureBoxStatusGreen.Visible = false;
                DetectAndUpdateInterface();
            }));
        }

        /// <summary>
        /// Mono on Linux does not implement PrefixOrigin (and reports IsDhcpEnabled as false): there every IPv4
        /// address counts as manually set.
        /// </summary>
        private static bool IsManual(UnicastIPAddressInformation ip)
        {
            // A NotImplementedException means the platform cannot report the origin, so the
            // address is treated as manual.
            try { return ip.PrefixOrigin == PrefixOrigin.Manual; }
            catch (NotImplementedException) { return true; }
        }

        /// <summary>
        /// Collects every manually set IPv4 address on the found adapters that do not use DHCP,
        /// then moves the suggested last octet past the ones already taken.
        /// </summary>
        private void UpdateDefaultIP()
        {
            List<string> usedIPs = new List<string>();
            foreach (var nic in foundInterfaces)
            {
                var ipProps = nic.GetIPProperties();
                var ipv4Prop = ipProps.GetIPv4Properties();
                if (ipv4Prop.IsDhcpEnabled) continue;
                var unicastAddresses = ipProps.UnicastAddresses;
                foreach (var ip in unicastAddresses)
                {
                    if (ip.Address.AddressFamily != AddressFamily.InterNetwork
                        || !IsManual(ip))
                        continue;

                    usedIPs.Add(ip.Address.ToString());
                }
            }
            usedIPs.Sort((a, b) => Version.Parse(a).CompareTo(Version.Parse(b)));
            defaultIpLastDigit = 5;
            foreach (var usedIP in usedIPs)
            {
                string strTmpIP = $"11.12.13.{defaultIpLastDigit}";
                if (usedIP.Equals(strTmpIP))
                    defaultIpLastDigit += 5;
            }
        }

        /// <summary>
        /// Clears the current-setting labels and rebuilds foundInterfaces and the combo items from
        /// scratch. It returns the index of the first adapter that is up, or -1 if none is.
        /// </summary>
        private int DetectAndUpdateInterface()
        {
            int activeIndex = -1;
            // The previous selection is saved before Items.Clear() discards it, so it can be
            // restored by name.
            var selectedInterfaceName = comboBoxInterface.Text;
            labelCurrentIP.Text = "";
            labelCurrentSubnet.Text = "";
            labelCurrentGateway.Text = "";
            labelDHCPCurrentValue.Text = "";
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foundInterfaces.Clear();
            comboBoxInterface.Items.Clear();
            foreach (var nic in interfaces)
            {
                switch (nic.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Ethernet:
                    case NetworkInterfaceType.Ethernet3Megabit:
                    case NetworkInterfaceType.FastEthernetT:
                    case NetworkInterfaceType.FastEthernetFx:
                    case NetworkInterfaceType.GigabitEthernet:
                        if (nic.Name.IndexOf("bluetooth", StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            // Only the first adapter that is up is recorded, and it becomes the
                            // fallback selection below.
                            if (activeIndex == -1 && nic.OperationalStatus == OperationalStatus.Up)
                                activeIndex = foundInterfaces.Count;
                            foundInterfaces.Add(nic);
                            comboBoxInterface.Items.Add(nic.Name);
                        }
                        break;
                }
            }
            // The previous adapter keeps the selection if it still exists. Otherwise the first
            // adapter that is up is chosen, or else the first adapter. Any change of index fires
            // comboBoxInterface_SelectedIndexChanged.
            if (!string.IsNullOrEmpty(selectedInterfaceName))
            {
                for (int i = 0; i < comboBoxInterface.Items.Count; i++)
                    if (selectedInterfaceName.Equals(comboBoxInterface.Items[i]))
                    {
                        comboBoxInterface.SelectedIndex = i;
                        break;
                    }
            }
            if(comboBoxInterface.SelectedIndex == -1 && comboBoxInterface.Items.Count > 0)
                comboBoxInterface.SelectedIndex = activeIndex != -1 ? activeIndex : 0;
            UpdateDefaultIP();
            return activeIndex;
        }
        /// <summary>
        /// Requires a valid combo selection. It looks up the selected adapter again by Id to read
        /// its current status and IPv4 properties, then sets the status icon and the "Current
        /// Setting" labels.
        /// </summary>
        private void UpdateCurrentSetting()
        {
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var iface in interfaces)
            {
                if (iface.Id.Equals(foundInterfaces[comboBoxInterface.SelectedIndex].Id))
                {
                    if (iface.OperationalStatus == OperationalStatus.Up)
                    {
                        pictureBoxStatusRed.Visible = false;
                        pictureBoxStatusGreen.Visible = true;
                    }
                    else
                    {
                        pictureBoxStatusRed.Visible = true;
                        pictureBoxStatusGreen.Visible = false;
                    }
                    var ipProps = iface.GetIPProperties();
                    var ipv4Prop = ipProps.GetIPv4Properties();
                    if (ipv4Prop.IsDhcpEnabled)
                    {
                        labelCurrentIP.Text = "";
                        labelCurrentSubnet.Text = "";
                        labelCurrentGateway.Text = "";
                        labelDHCPCurrentValue.Text = "Yes";
                    }
                    else
                    {
                        labelDHCPCurrentValue.Text = "No";
                        var unicastAddresses = ipProps.UnicastAddresses;
                        // The labels are overwritten on each pass, so the last manual IPv4 address
                        // listed is the one shown.
                        foreach (var ip in unicastAddresses)
                        {
                            if (ip.Address.AddressFamily != AddressFamily.InterNetwork
                                || !IsManual(ip))
                                continue;

                            var gatewayAddresses = iface.GetIPProperties().GatewayAddresses;
                            labelCurrentIP.Text = ip.Address.ToString();
                            labelCurrentSubnet.Text = ip.IPv4Mask.ToString();
                            // A gateway is shown only when the first listed gateway is IPv4.
                            // Otherwise the field is blank.
                            if ((gatewayAddresses.Count() > 0) && (gatewayAddresses[0].Address.AddressFamily == AddressFamily.InterNetwork))
                                labelCurrentGateway.Text = gatewayAddresses[0].Address.ToString();
                            else
                                labelCurrentGateway.Text = "";

                        }
                    }
                }
            }
        }
        private void comboBoxInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means no adapter is selected, for example when the list is empty. The
            // preset combo is then disabled and cleared, which also clears the address fields
            // through its handler.
            int selectedIndex = comboBoxInterface.SelectedIndex;
            comboBoxPreset.Enabled = selectedIndex != -1;
            if (!comboBoxPreset.Enabled)
                comboBoxPreset.SelectedIndex = -1;

            buttonTest.Enabled = selectedIndex != -1;

            if (selectedIndex != -1)
            {
                UpdateCurrentSetting();
                pictureBoxStatusRed.Visible = true;
            }
            else
            {
                pictureBoxStatusRed.Visible = false;
            }
            if (selectedIndex != -1)
                updateApplyButton();
        }

        /// <summary>
        /// The values 0, 1 and 2 must match the order of comboBoxPreset's items ("Scanner Default",
        /// "DHCP", "Custom"). Reorder both together or neither.
        /// </summary>
        private enum NetworkSettings { Default, DHCP, Custom };

        private void comboBoxPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = comboBoxPreset.SelectedIndex;
            if (selectedIndex == -1)
            {
                ipAddressControlIP.Clear();
                ipAddressControlSubnet.Clear();
                ipAddressControlGate.Clear();
                return;
            }
            // Only the Custom preset lets the user type addresses.
            ipAddressControlIP.ReadOnly = selectedIndex != (int)NetworkSettings.Custom;
            ipAddressControlSubnet.ReadOnly = selectedIndex != (int)NetworkSettings.Custom;
            ipAddressControlGate.ReadOnly = selectedIndex != (int)NetworkSettings.Custom;
            // buttonApply_Click reads this label, not the combo box, to choose DHCP or static
            // addressing.
            labelDHCPValue.Text = (selectedIndex == (int)NetworkSettings.DHCP) ? "Yes" : "No";
            switch (selectedIndex)
            {
                case (int)NetworkSettings.Default:
                    // The default preset is a fixed /24 address whose last octet comes from
                    // UpdateDefaultIP, with no gateway.
                    ipAddressControlIP.SetAddressBytes(new byte[] { 11, 12, 13, (byte)defaultIpLastDigit });
                    ipAddressControlSubnet.SetAddressBytes(new byte[] { 255, 255, 255, 0 });
                    ipAddressControlGate.Clear();
                    break;
                case (int)NetworkSettings.DHCP:
                    ipAddressControlIP.Clear();
                    ipAddressControlSubnet.Clear();
                    ipAddressControlGate.Clear();
                    break;
                case (int)NetworkSettings.Custom:
                    ipAddressControlIP.Clear();
                    ipAddressControlSubnet.Clear();
                    ipAddressControlGate.Clear();
                    break;
                default:
                    ipAddressControlIP.Clear();
                    ipAddressControlSubnet.Clear();
                    ipAddressControlGate.Clear();
                    break;
            }
            updateApplyButton();
        }

        /// <summary>
        /// Leaves both buttons unchanged when either combo box has no selection. Otherwise Apply
        /// and Test are enabled only while the selected adapter is up.
        /// </summary>
        private void updateApplyButton()
        {
            var selectedPreset = comboBoxPreset.SelectedIndex;
            if (selectedPreset == -1 || comboBoxInterface.SelectedIndex == -1)
            {
                return;
            }
            var nic = foundInterfaces[comboBoxInterface.SelectedIndex];

            buttonApply.Enabled = (selectedPreset != -1) && (nic.OperationalStatus == OperationalStatus.Up);
            buttonTest.Enabled = (selectedPreset != -1) && (nic.OperationalStatus == OperationalStatus.Up);
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = "Refreshing Network Adapter List";
            DetectAndUpdateInterface();
            toolStripStatusLabel1.Text = "Done";
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (comboBoxInterface.SelectedIndex == -1)
                return;
            toolStripStatusLabel1.Text = "Applying Network Configuration";
            var nic = foundInterfaces[comboBoxInterface.SelectedIndex];
            // When DHCP is off, the three IP fields are sent as a static configuration. A blank
            // gateway becomes null, which SetIpAddress passes to netsh as an empty argument.
            if (labelDHCPValue.Text.ToLower().Equals("yes"))
            {
                SetDHCP(nic.Name);
            } else
            {
                var strIP = ipAddressControlIP.IPAddress.ToString();
                var strSubnet = ipAddressControlSubnet.IPAddress.ToString();
                var strGateway = ipAddressControlGate.Blank ? null : ipAddressControlGate.IPAddress.ToString();
                SetIpAddress(nic.Name, strIP, strSubnet, strGateway);
            }
            // Rebuilds afterwards so the current-setting labels and the suggested default address
            // reflect the change.
            DetectAndUpdateInterface();
            toolStripStatusLabel1.Text = "Done";
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = "Try to reach to the device";
            // Opens the configured test address as an http URL with the system's default handler.
            Process.Start("http://" + Settings.Default.TestAddress);
        }

        /// <summary>
        /// Runs netsh without a window and blocks the UI thread until it exits, returning true only
        /// on exit code 0. Double quotes are removed from the adapter name so it stays one quoted
        /// argument. The trailing 1 is the gateway metric in netsh's set address syntax.
        /// </summary>
        public bool SetIpAddress(string nicName, string ipAddress, string subnetMask,
            string gateway = null, string dns1 = null, string dns2 = null)
        {
            Process process = new Process();
            ProcessStartInfo processStartInfo = new ProcessStartInfo("netsh", $"interface ip set address \"{nicName?.Replace("\"", "")}\" static {ipAddress} {subnetMask} {(gateway == null ? "\"\"" : gateway)} 1");
            processStartInfo.UseShellExecute = false;
            processStartInfo.CreateNoWindow = true;
            process.StartInfo = processStartInfo;
            process.Start();
            process.WaitForExit();
            return process.ExitCode == 0;
        }

        /// <summary>
        /// Switches the named adapter to DHCP through netsh, with the same quoting, blocking wait
        /// and exit-code result as SetIpAddress.
        /// </summary>
        public bool SetDHCP(string nicName)
        {
            Process process = new Process();
            ProcessStartInfo processStartInfo = new ProcessStartInfo("netsh", $"interface ip set address \"{nicName?.Replace("\"", "")}\" dhcp");
            processStartInfo.UseShellExecute = false;
            processStartInfo.CreateNoWindow = true;
            process.StartInfo = processStartInfo;
            process.Start();
            process.WaitForExit();
            return process.ExitCode == 0;
        }

    }
}
