/*
 * Exercises the network settings form by reaching its private fields and methods through
 * reflection. It covers the adapter list and the current address shown, the three presets and what
 * each does to the address boxes, how the proposed default address passes over addresses already
 * taken, and the netsh calls that Apply makes. The Fake classes build adapters with chosen
 * addresses, prefix origins and DHCP flags; every member the form isn't expected to read throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using IPAddressControlLib;
using NetworkUtility;
using Xunit;

namespace LORBELIX.Tests.NetworkUtility
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test has its own form and Dispose runs
    /// after each one.
    /// </summary>
    public class NetworkUtilityFormTests : IDisposable
    {
        private readonly NetworkUtilityForm form;

        /// <summary>
        /// The test address is written through ApplicationSettingsBase's indexer before the form is
        /// built, so the form starts with the loopback address.
        /// </summary>
        public NetworkUtilityFormTests()
        {
            // The Test button's address points at this machine.
            var settings = typeof(NetworkUtilityForm).Assembly.GetType("NetworkUtility.Properties.Settings").GetProperty("Default").GetValue(null);
            ((ApplicationSettingsBase)settings)["TestAddress"] = "127.0.0.1";
            form = new NetworkUtilityForm();
        }

        public void Dispose()
        {
            // The refresh timer is stopped before the form is disposed.
            Get<Timer>("refreshTimer").Stop();
            form.Dispose();
        }

        /// <summary>
        /// Reads a private instance field by name and casts it; a wrong name or a wrong type throws
        /// and fails the test.
        /// </summary>
        private T Get<T>(string name) =>
            (T)typeof(NetworkUtilityForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Invokes a private instance method; args must match its parameters, or Invoke throws.
        /// </summary>
        private void Call(string method, params object[] args) =>
            typeof(NetworkUtilityForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        private void ChoosePreset(int index)
        {
            var preset = Get<ComboBox>("comboBoxPreset");
            // Setting -1 first makes the next assignment a real change, so the selection handler
            // runs even when that index was already selected.
            preset.SelectedIndex = -1;
            preset.SelectedIndex = index;
        }

        /// <summary>
        /// Address, subnet and gateway, in that order; the array is built anew on each read.
        /// </summary>
        private IPAddressControl[] AddressBoxes =>
            new[] { Get<IPAddressControl>("ipAddressControlIP"), Get<IPAddressControl>("ipAddressControlSubnet"), Get<IPAddressControl>("ipAddressControlGate") };

        [Fact]
        public void ListsTheWiredAdaptersAndShowsTheFirstThatIsUp()
        {
            var wiredTypes = new[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.Ethernet3Megabit, NetworkInterfaceType.FastEthernetT,
                NetworkInterfaceType.FastEthernetFx, NetworkInterfaceType.GigabitEthernet };
            // The expected list is every adapter of the five wired types whose name doesn't
            // contain "bluetooth" in any case, in the order the system gives them. The combo must
            // hold exactly those names, in that order.
            var wired = NetworkInterface.GetAllNetworkInterfaces().Where(n => wiredTypes.Contains(n.NetworkInterfaceType)
                && n.Name.IndexOf("bluetooth", StringComparison.OrdinalIgnoreCase) < 0).ToList();
            var combo = Get<ComboBox>("comboBoxInterface");
            Assert.Equal(wired.Select(n => n.Name), combo.Items.Cast<string>());

            // The test needs at least one wired adapter that is up, and the form must show the
            // first such adapter.
            var up = wired.FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up);
            Assert.NotNull(up);
            Assert.Equal(up.Name, combo.Text);
            // The labels must show that adapter's last IPv4 unicast address and its mask, or be
            // empty when it has none.
            var ipv4 = up.GetIPProperties().UnicastAddresses.LastOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            Assert.Equal(ipv4?.Address.ToString() ?? "", Get<Label>("labelCurrentIP").Text);
            Assert.Equal(ipv4?.IPv4Mask.ToString() ?? "", Get<Label>("labelCurrentSubnet").Text);
            Assert.True(Get<Button>("buttonApply").Enabled);
        }

        [Fact]
        public void ScannerDefaultProposesTheFirstPresetAddressReadOnly()
        {
            // Preset 0 is chosen after Custom (2), so its values are checked as they replace the
            // editable, blank ones.
            ChoosePreset(2);
            ChoosePreset(0);
            // The blank gateway box reads "...": the default preset fills only the address and the
            // subnet.
            Assert.Equal(new[] { "11.12.13.5", "255.255.255.0", "..." }, AddressBoxes.Select(b => b.Text));
            Assert.True(AddressBoxes[2].Blank);
            Assert.All(AddressBoxes, b => Assert.True(b.ReadOnly));
            Assert.Equal("No", Get<Label>("labelDHCPValue").Text);
        }

        [Fact]
        public void ScannerDefaultSkipsManualStaticAddressesOnly()
        {
            // A static adapter holding .5 and .10 by hand and .20 from elsewhere, and a DHCP adapter holding .15.
            Get<List<NetworkInterface>>("foundInterfaces").AddRange(new[] {
                new FakeNic(false, new FakeAddress("11.12.13.10", PrefixOrigin.Manual), new FakeAddress("11.12.13.20", PrefixOrigin.Dhcp),
                    new FakeAddress("11.12.13.5", PrefixOrigin.Manual)),
                new FakeNic(true, new FakeAddress("11.12.13.15", PrefixOrigin.Manual)) });
            // UpdateDefaultIP is run again over the list with the two adapters added. .5 and .10
            // are manual on a static adapter, so they count as taken. .20 came from DHCP and .15
            // sits on a DHCP adapter, so neither counts. The expected .15 is the first free
            // proposal after .5 and .10.
            Call("UpdateDefaultIP");
            ChoosePreset(0);
            Assert.Equal("11.12.13.15", AddressBoxes[0].Text);
        }

        [Fact]
        public void CustomMakesTheAddressBoxesEditableAndDhcpLocksThem()
        {
            // Custom (2) unlocks all three boxes and clears them.
            ChoosePreset(2);
            Assert.All(AddressBoxes, b => Assert.False(b.ReadOnly));
            Assert.All(AddressBoxes, b => Assert.True(b.Blank));
            Assert.Equal("No", Get<Label>("labelDHCPValue").Text);

            // DHCP (1) locks the boxes again, and the label reads Yes.
            ChoosePreset(1);
            Assert.All(AddressBoxes, b => Assert.True(b.ReadOnly));
            Assert.Equal("Yes", Get<Label>("labelDHCPValue").Text);
        }

        [Fact]
        public void ApplyRunsNetshForTheChosenAdapterAndAddress()
        {
            string log = Path.GetTempFileName();
            // The netsh found first on PATH is the one in the stubs folder three levels above the
            // test binaries. Each call adds one line to the file named by NETSH_LOG, with each
            // argument in brackets.
            Environment.SetEnvironmentVariable("NETSH_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs", "netsh"))
                + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            try
            {
                string nic = Get<ComboBox>("comboBoxInterface").Text;
                ChoosePreset(0);
                // The click handler is called directly, with a null sender.
                Call("buttonApply_Click", null, EventArgs.Empty);
                ChoosePreset(2);
                AddressBoxes[0].Text = "192.168.7.20";
                AddressBoxes[1].Text = "255.255.0.0";
                AddressBoxes[2].Text = "192.168.7.1";
                Call("buttonApply_Click", null, EventArgs.Empty);
                ChoosePreset(1);
                Call("buttonApply_Click", null, EventArgs.Empty);

                // Expected: the default preset as static with an empty gateway, then the custom
                // values, then DHCP, all for the adapter shown.
                Assert.Equal(new[] {
                    $"[interface][ip][set][address][{nic}][static][11.12.13.5][255.255.255.0][][1]",
                    $"[interface][ip][set][address][{nic}][static][192.168.7.20][255.255.0.0][192.168.7.1][1]",
                    $"[interface][ip][set][address][{nic}][dhcp]" }, File.ReadAllLines(log));
                // Applying must leave the same adapter chosen and set the status to Done.
                Assert.Equal(nic, Get<ComboBox>("comboBoxInterface").Text);
                Assert.Equal("Done", Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);

                // with no adapter chosen, Apply runs nothing
                Get<ComboBox>("comboBoxInterface").Items.Clear();
                // With the combo's items cleared, the log must still hold only the three earlier
                // lines.
                Call("buttonApply_Click", null, EventArgs.Empty);
                Assert.Equal(3, File.ReadAllLines(log).Length);
            }
            finally
            {
                // The log variable is cleared and the log file removed, whatever happened above.
                Environment.SetEnvironmentVariable("NETSH_LOG", null);
                File.Delete(log);
            }
        }

        /// <summary>
        /// Overrides only GetIPProperties, which returns properties built from the DHCP flag and
        /// the addresses given.
        /// </summary>
        private class FakeNic : NetworkInterface
        {
            private readonly FakeProperties properties;
            public FakeNic(bool dhcp, params UnicastIPAddressInformation[] addresses) { properties = new FakeProperties(dhcp, addresses); }
            public override IPInterfaceProperties GetIPProperties() => properties;
        }

        /// <summary>
        /// Answers only the IPv4 properties and the unicast address list; reading any other member
        /// throws NotSupportedException and so fails the test.
        /// </summary>
        private class FakeProperties : IPInterfaceProperties
        {
            private readonly FakeIPv4 ipv4;
            private readonly FakeAddresses addresses;
            public FakeProperties(bool dhcp, UnicastIPAddressInformation[] list) { ipv4 = new FakeIPv4(dhcp); addresses = new FakeAddresses(list); }
            public override IPv4InterfaceProperties GetIPv4Properties() => ipv4;
            public override UnicastIPAddressInformationCollection UnicastAddresses => addresses;
            public override bool IsDnsEnabled => throw new NotSupportedException();
            public override string DnsSuffix => throw new NotSupportedException();
            public override bool IsDynamicDnsEnabled => throw new NotSupportedException();
            public override MulticastIPAddressInformationCollection MulticastAddresses => throw new NotSupportedException();
            public override IPAddressInformationCollection AnycastAddresses => throw new NotSupportedException();
            public override IPAddressCollection DnsAddresses => throw new NotSupportedException();
            public override GatewayIPAddressInformationCollection GatewayAddresses => throw new NotSupportedException();
            public override IPAddressCollection DhcpServerAddresses => throw new NotSupportedException();
            public override IPAddressCollection WinsServersAddresses => throw new NotSupportedException();
            public override IPv6InterfaceProperties GetIPv6Properties() => throw new NotSupportedException();
        }

        /// <summary>
        /// Carries only the DHCP flag; every other member throws.
        /// </summary>
        private class FakeIPv4 : IPv4InterfaceProperties
        {
            private readonly bool dhcp;
            public FakeIPv4(bool dhcp) { this.dhcp = dhcp; }
            public override bool IsDhcpEnabled => dhcp;
            public override bool UsesWins => throw new NotSupportedException();
            public override bool IsAutomaticPrivateAddressingActive => throw new NotSupportedException();
            public override bool IsAutomaticPrivateAddressingEnabled => throw new NotSupportedException();
            public override int Index => throw new NotSupportedException();
            public override bool IsForwardingEnabled => throw new NotSupportedException();
            public override int Mtu => throw new NotSupportedException();
        }

        /// <summary>
        /// Serves the given array for Count and enumeration, in the array's order.
        /// </summary>
        private class FakeAddresses : UnicastIPAddressInformationCollection
        {
            private readonly UnicastIPAddressInformation[] list;
            public FakeAddresses(UnicastIPAddressInformation[] list) { this.list = list; }
            public override int Count => list.Length;
            public override IEnumerator<UnicastIPAddressInformation> GetEnumerator() => ((IEnumerable<UnicastIPAddressInformation>)list).GetEnumerator();
        }

        /// <summary>
        /// Holds a parsed address and its prefix origin, the two facts the default-address rule is
        /// tested on; IPAddress.Parse throws on a malformed string.
        /// </summary>
        private class FakeAddress : UnicastIPAddressInformation
        {
            private readonly IPAddress address;
            private readonly PrefixOrigin origin;
            public FakeAddress(string address, PrefixOrigin origin) { this.address = IPAddress.Parse(address); this.origin = origin; }
            public override IPAddress Address => address;
            public override PrefixOrigin PrefixOrigin => origin;
            public override IPAddress IPv4Mask => throw new NotSupportedException();
            public override bool IsDnsEligible => throw new NotSupportedException();
            public override bool IsTransient => throw new NotSupportedException();
            public override long AddressPreferredLifetime => throw new NotSupportedException();
            public override long AddressValidLifetime => throw new NotSupportedException();
            public override long DhcpLeaseLifetime => throw new NotSupportedException();
            public override DuplicateAddressDetectionState DuplicateAddressDetectionState => throw new NotSupportedException();
            public override SuffixOrigin SuffixOrigin => throw new NotSupportedException();
        }
    }
}
