/*
 * Runs a scanner's network tasks as UI jobs. AutoConfigureJob makes a scanner reachable,
 * NetworkJob applies given network settings, and UpgradeJob installs firmware while updating a
 * progress bar. Auto-configuration escalates in stages. It returns at once if the scanner is
 * already maintainable. Otherwise it tries switching the scanner to DHCP, then gives the scanner a
 * static address in the subnet of the host adapter whose address the scanner reports. As a last
 * step it rewrites that adapter's address through an elevated helper process and places the
 * scanner beside it. Free addresses are found by excluding known host and scanner addresses and
 * pinging the remaining candidates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Common;
using PluggableScannerBase;

namespace GocatorEngine
{
    internal class AutoConfigureJob : JobBase
    {
        private readonly GocatorScanner _Scanner;
        /// <summary>
        /// The helper that changes adapter addresses is expected next to the executable. Its path
        /// is rebuilt on each access.
        /// </summary>
        private string NetworkSwitcherAppPath { get { return System.IO.Path.Combine(Paths.ExecutablePath(), "NetworkSwitcher.exe"); } }

        /// <summary>
        /// These fallback addresses are used when the matching setting does not parse. Because they
        /// are readonly, only the constructor can replace them.
        /// </summary>
        private readonly IPAddress _defaultIP = new IPAddress(new byte[]{ 192, 168, 1, 1 });
        private readonly IPAddress _hostMask = new IPAddress(new byte[]{ 255, 255, 255, 0 });
        private readonly IPAddress _networkMask = new IPAddress(new byte[] { 255, 255, 0, 0 });

        /// <summary>
        /// Auto-configure scanner and network adapter IPs.
        /// </summary>
        internal AutoConfigureJob(GocatorScanner scanner)
        {
            _Scanner = scanner;

            IPAddress ip;
            // Each setting is parsed on its own. An unparsable string keeps that field's fallback
            // instead of throwing.
            if (IPAddress.TryParse(Properties.Settings.Default.Calibrating_Autoconfig_DefaultIP, out ip))
                _defaultIP = ip;

            if (IPAddress.TryParse(Properties.Settings.Default.Calibrating_Autoconfig_HostMask, out ip))
                _hostMask = ip;

            if (IPAddress.TryParse(Properties.Settings.Default.Calibrating_Autoconfig_NetworkMask, out ip))
                _networkMask = ip;
        }

        /// <summary>
        /// Abort works by polling UIHook.abort between stages and inside the address searches; a
        /// step that is already running is not interrupted.
        /// </summary>
        public override bool abortSupport()
        {
            return true;
        }

        public override bool process()
        {
            ui.setCaption(string.Empty);
            ui.setText(Common.Resources.Messages.NetworkApplyingSettings);
            ui.setProgressStyle(ProgressBarStyle.Marquee);

            // check scanner maintainable is immediately return
            // if it is
            if (_Scanner.IsMaintainable())
                return true;

            // Both exits up to here return before the try block, so they skip the completion log
            // line. If the scanner's network info cannot be read, the job ends as failed.
            GocatorScanner.NetworkInfo info = new GocatorScanner.NetworkInfo();
            if (!_Scanner.GetNetworkInfo(out info))
            {
                ApplicationTracker.Log("Auto-configure fail:  Scanner not discoverable.");
                return false;
            }

            try
            {
                ApplicationTracker.Log(string.Format("\n***** Auto-configuring {0} (IP:{1}, Subnet:{2}, Gateway:{3}, DHCP:{4})",
                    _Scanner.ScannerName, info.IPAddress, info.SubnetMask, info.Gateway, info.UseDHCP));

                // Find out what IP the scanner believes is the host IP
                uint sourceIP = 0;
                // If the native lookup fails, hostIP stays IPAddress.None and no adapter matches
                // it. hostAdapter then stays null, so only the DHCP stage can succeed.
                IPAddress hostIP = IPAddress.None;
                // The native call reports success as 1. Its value is byte-swapped before the
                // IPAddress is built. On a little-endian host, a value whose most significant byte
                // is the first octet, such as 0xC0A80105, becomes 192.168.1.5.
                if (GocatorAPI.HdiSensor_LocalAddress(_Scanner.ParseSerialNumber, ref sourceIP) == 1)
                {
                    uint host = (uint)IPAddress.HostToNetworkOrder((int)sourceIP);
                    hostIP = new IPAddress(host);
                }

                ApplicationTracker.Log(string.Format("Scanner source IP:  {0}", hostIP));

                // Get the host adapter's IP info
                List<NetworkAdapterInfo> adapters = Net.GetHostNetworkInfo();

                // Does host have DHCP adapter?
                bool hasDHCP = false;
                NetworkAdapterInfo hostAdapter = null;
                // The loop stops at the adapter whose address equals hostIP. Before that point,
                // hasDHCP collects dhcpFlag from each adapter visited. If no adapter matches, the
                // flag covers all adapters and hostAdapter stays null.
                foreach (NetworkAdapterInfo adapter in adapters)
                {
                    ApplicationTracker.Log(string.Format("Adapter found:{0}, IP:{1}, Subnet:{2}, DHCP:{3}",
                        adapter.name, adapter.ipAddress, adapter.subnet, adapter.dhcpFlag));

                    if (adapter.ipAddress.Equals(hostIP))
                    {
                        ApplicationTracker.Log("Scanner is plugged into this adapter.  Skipping DHCP test...");
                        hostAdapter = adapter;
                        // For the matching adapter, the collected flag is replaced: DHCP is
                        // assumed only if that adapter reports at least one DHCP server.
                        hasDHCP = adapter.dhcpServers > 0;
                        break;
                    }

                    // Keep checking until we find a spot with DHCP
                    hasDHCP |= adapter.dhcpFlag;
                }
                // No point in continuing if the user aborted
                if (UIHook.abort)
                    return false;

                // Records whether any stage has made the scanner reachable. The later stages run
                // only while it is still false.
                bool success = false;
                // Attempt DHCP configuration, if possible
                if (hasDHCP && !info.UseDHCP)
                {
                    // DHCP is tried only when a DHCP-capable adapter was seen and the scanner is
                    // not already using DHCP.
                    ApplicationTracker.Log("Attempting DHCP");
                    success = AttemptDHCP(ref info);

                    // Extra insurance in case the next connection attempt happens to be static IP
                    success &= _Scanner.IsMaintainable();

                    ApplicationTracker.Log("DHCP " + (success ? "succeeded." : "failed."));
                }
                // No point in continuing if the user aborted
                if (UIHook.abort)
                    return false;

                // Check for conflicting subnets before attempting to set sensor to static IP
                bool inConflict = hostAdapter != null && hostAdapter.isDnsEligible;
                // inConflict starts true only for a DNS-eligible host adapter. It is cleared when
                // another adapter's address lies in hostIP's subnet under the host adapter's mask.
                // The sensor static-IP stage below runs only while it stays true.
                if (inConflict)
                {
                    foreach (NetworkAdapterInfo adapter in adapters)
                    {
                        if(!hostIP.Equals(adapter.ipAddress) && Net.IsInSameSubnet(hostIP, adapter.ipAddress, hostAdapter.subnet))
                        {
                            ApplicationTracker.Log(string.Format("Adapter subnet conflict detected: {0} vs {1} (mask: {2})",
                                hostIP, adapter.ipAddress, hostAdapter.subnet));
                            inConflict = false;
                            break;
                        }
                    }
                }
                // Attempt static configuration on scanner, if possible
                if (!success && hostAdapter != null)
                {
                    if (inConflict)
                    {
                        ApplicationTracker.Log("Attempting to set static IP on sensor");

                        // An adapter with dhcpFlag set is not used as the base for a sensor
                        // address. This stage then leaves success false, and control falls through
                        // to the adapter stage.
                        if (hostAdapter.dhcpFlag)
                            ApplicationTracker.Log(string.Format("Skipping {0}({1}) due to DHCP...", hostAdapter.name, hostAdapter.ipAddress));
                        else if(!hostAdapter.isDnsEligible)
                            ApplicationTracker.Log(string.Format("AttemptStaticIP:  Skipping {0} due to illegal IP address {1}", hostAdapter.name, hostAdapter.ipAddress));
                        else
                        {
                            // The sensor must both accept the new settings and then report as
                            // maintainable. Otherwise RetryConnection polls Connect up to the
                            // configured number of attempts.
                            success = AttemptStaticIP(hostAdapter.ipAddress, hostAdapter.subnet) && _Scanner.IsMaintainable();

                            if(!success)
                                success = RetryConnection();
                        }

                        ApplicationTracker.Log("Sensor static IP " + (success ? "succeeded." : "failed."));
                    }
                }

                // Attempt configuring a host adapter IP, as a last resort
                if (!success)
                    success = AttemptConfigureAdapter(hostAdapter);

                // Live video starts only after a stage has succeeded. On failure, process returns
                // false and video is left untouched.
                if (success)
                    _Scanner.StartVideo();

                return success;
            }
            finally
            {
                // This runs on every exit from the try block, including an exception, so every run
                // that gets past discovery ends with this log line.
                ApplicationTracker.Log("***** Auto-configuration complete.\n");
            }
        }

        /// <summary>
        /// This last-resort path changes the host's own adapter. It refuses a null adapter or one
        /// served by DHCP and picks a free address in an unused block. After applying that address
        /// with the host mask, it tries in turn a plain connect, a static sensor address next to
        /// the new adapter address, and RetryConnection. The first success is returned.
        /// </summary>
        bool AttemptConfigureAdapter(NetworkAdapterInfo info)
        {
            if (UIHook.abort || info == null)
                return false;

            ui.setText(Common.Resources.Messages.NetworkAttemptingStaticIPAdapter);

            // If host adapter uses DHCP, there is no workaround
            if (info.dhcpServers > 0) return false;

            ApplicationTracker.Log(string.Format("Configuring adapter:  {0}, IP:{1}, Subnet:{2}",
                info.name, info.ipAddress, info.subnet));

            // First find an available gateway address starting from the default
            IPAddress newIP = FindAvailableAdapterIP(info);
            // The adapter always gets _hostMask, not its previous subnet. The later
            // AttemptStaticIP search is therefore bounded by that mask too.
            IPAddress subnet = _hostMask;

            if (newIP.Equals(IPAddress.None))
            {
                ApplicationTracker.Log("No available IP address found for the adapter.");
                return false;
            }

            ApplicationTracker.Log(string.Format("Setting new IP:{0}, new subnet:{1}", newIP, subnet));

            // Forcefully change the host adapter's IP to this one
            if (!SetAdapterStaticIP(info.macAddress, newIP, subnet, null))
                return false;

            // The scanner may already be reachable through the new adapter IP, so the sensor IP change can be skipped.
            if(_Scanner.Connect())
            {
                ApplicationTracker.Log(string.Format("Scanner connected.  No need to change its IP"));
                return true;
            }

            // Finally, configure sensor to static
            if (AttemptStaticIP(newIP, subnet) && _Scanner.IsMaintainable())
                return true;

            return RetryConnection();
        }

        /// <summary>
        /// Calls Connect up to Calibrating_Autoconfig_ConnectionAttempts times and sleeps
        /// Calibrating_Autoconfig_ConnectionDelay milliseconds after each failure. With the
        /// defaults of 30 and 1000, that is about 30 seconds plus connect time before giving up. A
        /// count of zero or less returns false without trying. On success, live video is resumed.
        /// </summary>
        bool RetryConnection()
        {
            int attempts = Properties.Settings.Default.Calibrating_Autoconfig_ConnectionAttempts;
            int delay = Properties.Settings.Default.Calibrating_Autoconfig_ConnectionDelay;
            for(int i = 0; i < attempts; ++i)
            {
                ApplicationTracker.Log("Connection failed.  Retrying...");
                if(_Scanner.Connect())
                {
                    _Scanner.ResumeLiveVideo();
                    return true;
                }
                Thread.Sleep(delay);
            }
            return false;
        }

        /// <summary>
        /// Find available static IP address for scanner network adapter.
        /// </summary>
        IPAddress FindAvailableAdapterIP(NetworkAdapterInfo info)
        {
            ApplicationTracker.Log(string.Format("Searching for unused IP starting from IP:{0}", _defaultIP));

            // The adapter list is read again here rather than reused from process().
            List<NetworkAdapterInfo> adapters = Net.GetHostNetworkInfo();
            // Default to an IP on this network
            IPAddress lowerIP = Net.GetNetworkAddress(_defaultIP, _networkMask);
            // Start at the second available address
            lowerIP = Net.IncrementHostIP(lowerIP);
            IPAddress upperIP = Net.GetBroadcastAddress(_defaultIP, _networkMask);

            // Make sure the address is not already in use
            while (Net.CompareTo(lowerIP, upperIP) < 0)
            {
                // A candidate block is rejected if any host adapter address lies in the same
                // _hostMask subnet as lowerIP. The first block with no adapter is searched by
                // FindAvailableIP, from lowerIP up to that block's broadcast address.
                bool inConflict = adapters.Any(adapter => Net.IsInSameSubnet(lowerIP, adapter.ipAddress, _hostMask));

                if (!inConflict)
                    return FindAvailableIP(lowerIP, Net.GetBroadcastAddress(lowerIP, _hostMask));

                lowerIP = Net.IncrementNetworkIP(lowerIP, _hostMask);               
            }
            // This is reached only when every block in the range conflicts. A free block whose
            // search finds nothing returns None from FindAvailableIP instead.
            return IPAddress.None;
        }

        bool SetAdapterStaticIP(PhysicalAddress macAddress, IPAddress ipAddress, IPAddress subnet, IPAddress gateway)
        {
            // .net mac address was failing to convert between hex and decimal.  Now format to hex explicitly
            string formattedMac = string.Empty;
            // Each MAC byte becomes two uppercase hex digits, and the pairs are joined by colons.
            // For example, bytes 0x00, 0x1A, 0xFF give "00:1A:FF". An empty address gives an empty
            // string.
            byte[] addrBytes = macAddress.GetAddressBytes();
            for(int i = 0; i < addrBytes.Length; ++i)
            {
                formattedMac += addrBytes[i].ToString("X2");
                if (i < addrBytes.Length - 1) formattedMac += ":";
            }

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            // Verb "runas" is honored only with UseShellExecute, and it makes Windows start the
            // helper elevated, which may show a consent prompt. The arguments are -static followed
            // by the MAC, the IP and the mask, each in quotes.
            startInfo.UseShellExecute = true;
            startInfo.Verb = "runas";
            startInfo.FileName = NetworkSwitcherAppPath;
            startInfo.Arguments = "-static " +
                                   "\"" + formattedMac + "\" " +
                                   "\"" + ipAddress.ToString() + "\" " +
                                   "\"" + subnet.ToString() + "\"";
            // The gateway is appended only when it is present and its first byte is non-zero, so a
            // 0.x.x.x gateway is left out. AttemptConfigureAdapter passes null, so no gateway is
            // sent from there.
            if(gateway != null && gateway.GetAddressBytes()[0] != 0)
                startInfo.Arguments += " \"" + gateway.ToString() + "\"";

            ApplicationTracker.Log("Starting process with arguments: " + startInfo.Arguments);
            try
            {
                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(startInfo);
                // The helper gets 30 seconds. A timeout or a non-zero exit code counts as failure,
                // and the checks below are then skipped.
                if (!proc.WaitForExit(30000))
                {
                    ApplicationTracker.Log("Process timed out.");
                    return false;
                }
                if (proc.ExitCode != 0)
                {
                    ApplicationTracker.Log("Process failed with exit code: " + proc.ExitCode);
                    return false;
                }
            }
            catch(Exception exp)
            {
                // Any exception while starting or waiting, such as a declined elevation prompt, is
                // logged and treated as failure.
                ApplicationTracker.Log("Process exception:  " + exp.Message);
                return false;
            }

            // Check until adapter is ready
            ApplicationTracker.Log("Checking adapter status...");
            uint localIP = 0;
            // Polls up to 10 times at 250 ms intervals, about 2.5 seconds in all, for the scanner
            // to report a local address. This loop only waits; it does not affect the result.
            for (int attempt = 0; attempt < 10; ++attempt)
            {
                if (GocatorAPI.HdiSensor_LocalAddress(_Scanner.ParseSerialNumber, ref localIP) == 1)
                {
                    ApplicationTracker.Log("Scanner discovered.  Adapter is ready.");
                    break;
                }
                ApplicationTracker.Log("Scanner not found.  Adapter is not ready yet...");
                Thread.Sleep(250);
            }

            // Ping the IP for some time to make sure OS actually has it set
            for (int ping = 0; ping < 20; ++ping)
            {
                // Up to 20 pings follow, each after a 500 ms pause and with a 1000 ms timeout,
                // waiting for the new address to answer. A ping exception is logged and the loop
                // continues.
                Thread.Sleep(500);
                
                try
                {
                    ApplicationTracker.Log("Pinging adapter " + ipAddress.ToString());

                    Ping pinger = new Ping();
                    PingReply reply = pinger.Send(ipAddress, 1000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        ApplicationTracker.Log("Pinging adapter success.");
                        break;
                    }
                    else
                        ApplicationTracker.Log("Pinging adapter failed.");

                }
                catch(PingException exp)
                {
                    ApplicationTracker.Log("Ping exception thrown:  " + exp.InnerException.Message);
                }                
            }
            // Once the helper has exited with code 0, true is returned whether or not the scanner
            // poll or the pings succeeded.
            return true;
        }

        /// <summary>
        /// Switches the scanner to DHCP while keeping its other current settings. Because
        /// networkInfo is passed by ref, the caller's copy also ends up with UseDHCP set to true.
        /// If SetNetworkInfo fails, RetryConnection decides the result.
        /// </summary>
        bool AttemptDHCP(ref GocatorScanner.NetworkInfo networkInfo)
        {
            ui.setText(Common.Resources.Messages.NetworkAttemptingDHCP);

            networkInfo.UseDHCP = true;
            if (_Scanner.SetNetworkInfo(networkInfo))
                return true;

            return RetryConnection();
        }

        IPAddress FindAvailableIP(IPAddress startIP, IPAddress endIP)
        {
            ApplicationTracker.Log(string.Format("Searching for unused IP starting from IP:{0}", startIP));

            // The exclusion list combines every host adapter address with every discovered scanner
            // address. GC_BuildScannerList is called again here, so indices 0..count-1 refer to a
            // freshly built list.
            List<IPAddress> ipInUse = new List<IPAddress>();
            List<NetworkAdapterInfo> adapters = Net.GetHostNetworkInfo();
            foreach (NetworkAdapterInfo adapter in adapters)
                ipInUse.Add(adapter.ipAddress);

            // Add existing Gocators
            uint count = GocatorCore.GC_BuildScannerList();
            for (uint i = 0; i < count; ++i)
            {
                uint ip = GocatorCore.GC_GetScannerAddress(i);
                // Uses the same byte swap as the host address in process() to turn the native
                // value into an IPAddress.
                uint host = (uint)IPAddress.HostToNetworkOrder((int)ip);
                IPAddress address = new IPAddress(host);
                ipInUse.Add(address);
            }

            // No point in continuing if the user aborted
            if (UIHook.abort)
                return IPAddress.None;

            // endIP itself is never tried, because the loop runs only while startIP compares
            // lower. Passing a broadcast address as endIP therefore excludes it. Each step also
            // pauses 100 ms.
            while (Net.CompareTo(startIP, endIP) < 0)
            {
                // End the search if the user has opted to abort
                if (UIHook.abort) break;

                try
                {
                    // check if already in use
                    bool inUse = false;
                    foreach (IPAddress address in ipInUse)
                    {
                        if (address.Equals(startIP))
                        {
                            inUse = true;
                            break;
                        }
                    }
                    if (inUse)
                    {
                        ApplicationTracker.Log("Skipping in-use IP " + startIP.ToString());
                    }
                    else
                    {
                        // Ping to find out if free
                        ApplicationTracker.Log("Pinging " + startIP.ToString());
                        Ping pinger = new Ping();
                        // Send without a timeout uses the Ping default of 5 seconds. Any status
                        // other than Success, including a timeout, marks the address as free.
                        PingReply reply = pinger.Send(startIP);

                        // If no reply, we found an open IP so return it.
                        if (reply.Status != System.Net.NetworkInformation.IPStatus.Success)
                            return startIP;
                    }
                }
                catch (PingException exp)
                {
                    // If the ping itself throws, the candidate is still returned. The logging is
                    // done inside a Report.Quiet scope.
                    using (new Report.Quiet())
                    {
                        ApplicationTracker.Log(string.Format(Common.Resources.Errors.Exception, exp.InnerException.Message));
                        ApplicationTracker.Log("Trying this IP anyway as it might be unused...");
                        return startIP;
                    }
                }
                catch (Exception exp)
                {
                    // Any other exception is reported inside Report.Quiet, and the search moves on
                    // to the next address.
                    using (new Report.Quiet())
                        Report.Error(Common.Resources.Errors.Exception, exp.Message);
                }

                startIP = Net.IncrementHostIP(startIP);
                Thread.Sleep(100);
            }
            return IPAddress.None;
        }

        /// <summary>
        /// Picks a free sensor address in the adapter's subnet, starting just past the adapter
        /// address and stopping before the subnet's broadcast address. It sends that address with
        /// the adapter as gateway and DHCP off. If no address is free or the user aborted, it
        /// returns false without touching the sensor.
        /// </summary>
        bool AttemptStaticIP(IPAddress _adapterIP, IPAddress _adapterSubnet)
        {
            ui.setText(Common.Resources.Messages.NetworkAttemptingStaticIPSensor);

            ApplicationTracker.Log(string.Format("AttemptStaticIP based on (IP:{0}, subnet:{1})", _adapterIP, _adapterSubnet));

            GocatorScanner.NetworkInfo info = new GocatorScanner.NetworkInfo();

            // Find an available IP
            IPAddress start = Net.IncrementHostIP(_adapterIP);
            IPAddress end = Net.GetBroadcastAddress(start, _adapterSubnet);
            IPAddress new_ip = FindAvailableIP(start, end);

            if (!new_ip.Equals(IPAddress.None))
            {
                info.IPAddress = new_ip.ToString();
                // Using the adapter itself as the sensor's gateway keeps the sensor and the
                // adapter on one subnet.
                info.Gateway = _adapterIP.ToString();
                info.SubnetMask = _adapterSubnet.ToString();
                info.UseDHCP = false;

                ApplicationTracker.Log("Trying " + info.IPAddress + "...");
                return _Scanner.SetNetworkInfo(info);
            }
            return false;
        }
    }

    /// <summary>
    /// Applies a caller-supplied NetworkInfo in a single SetNetworkInfo call that cannot be
    /// aborted. The job's result is that call's success.
    /// </summary>
    internal class NetworkJob : JobBase
    {
        private GocatorScanner _Scanner;
        private GocatorScanner.NetworkInfo _Info;

        internal NetworkJob(GocatorScanner scanner, GocatorScanner.NetworkInfo info)
        {
            _Scanner = scanner;
            _Info = info;
        }

        public override bool abortSupport()
        {
            return false;
        }

        public override bool process()
        {
            ui.setCaption(string.Empty);
            ui.setText(Common.Resources.Messages.NetworkApplyingSettings);
            ui.setProgressStyle(ProgressBarStyle.Marquee);

            return _Scanner.SetNetworkInfo(_Info);
        }
    }

    /// <summary>
    /// Runs a firmware upgrade from _FirmwarePath and shows progress on a 0 to 100 bar fed by
    /// upgradeCallback. The job cannot be aborted.
    /// </summary>
    internal class UpgradeJob : JobBase
    {
        private GocatorScanner _Scanner;
        private string _FirmwarePath;

        internal UpgradeJob(GocatorScanner scanner, string firmwarePath)
        {
            _Scanner = scanner;
            _FirmwarePath = firmwarePath;
        }

        public override bool abortSupport()
        {
            return false;
        }

        public override bool process()
        {
            ui.setCaption(string.Empty);
            ui.setText(Common.Resources.Messages.Updating);
            ui.setProgressStyle(ProgressBarStyle.Blocks);
            ui.setProgressLimits(0, 100);

            return _Scanner.UpgradeFirmware(_FirmwarePath, new GocatorScanner.UpgradeCallback(upgradeCallback));
        }

        void upgradeCallback(double progress)
        {
            // progress is a fraction that is scaled and truncated to a percentage; 0.995, for
            // example, gives 99. Only a value that truncates to exactly 100, such as 1.0, switches
            // the UI to the rebooting marquee.
            int curPos = (int)(progress * 100);
            ui.setProgressValue(curPos);

            if(curPos == 100)
            {
                ui.setText(Common.Resources.Messages.Rebooting);
                ui.setProgressStyle(ProgressBarStyle.Marquee);
            }
        }
    }
}
