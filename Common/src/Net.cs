/*
 * Lists the host's IPv4 addresses for each active adapter, and does IPv4 subnet arithmetic by
 * turning addresses into 32-bit unsigned integers and back, with the first octet in the high byte.
 * Network, broadcast, same-subnet, increment and compare all go through ToUInt and ConvertToIP, so
 * they share that byte order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Common
{
    // IPv4 helpers for the network set-up of scanners
    public static class Net
    {
        // One entry per IPv4 address of every adapter that is up, loopback left out
        public static List<NetworkAdapterInfo> GetHostNetworkInfo()
        {
            var list = new List<NetworkAdapterInfo>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                IPInterfaceProperties props = nic.GetIPProperties();
                // A property that throws leaves DHCP off and the server count at zero rather than
                // dropping the adapter.
                bool dhcp = false;
                int dhcpServers = 0;
                try { dhcp = props.GetIPv4Properties().IsDhcpEnabled; } catch { }
                try { dhcpServers = props.DhcpServerAddresses.Count; } catch { }
                foreach (UnicastIPAddressInformation addr in props.UnicastAddresses)
                {
                    // Only IPv4 addresses are kept; an adapter with several of them gives several
                    // entries that share name, MAC and DHCP data.
                    if (addr.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    byte[] b = addr.Address.GetAddressBytes();
                    list.Add(new NetworkAdapterInfo
                    {
                        name = nic.Name,
                        macAddress = nic.GetPhysicalAddress(),
                        ipAddress = addr.Address,
                        subnet = addr.IPv4Mask ?? IPAddress.Any,
                        dhcpFlag = dhcp,
                        dhcpServers = dhcpServers,
                        isDnsEligible = !(b[0] == 169 && b[1] == 254),
                    });
                }
            }
            return list;
        }

        public static uint ToUInt(IPAddress ip)
        {
            byte[] b = ip.GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        // The address whose first octet is the high byte of v (the order ToUInt gives)
        public static IPAddress ConvertToIP(uint v)
        {
            return new IPAddress(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        public static IPAddress GetNetworkAddress(IPAddress ip, IPAddress mask)
        {
            return ConvertToIP(ToUInt(ip) & ToUInt(mask));
        }

        public static IPAddress GetBroadcastAddress(IPAddress ip, IPAddress mask)
        {
            return ConvertToIP(ToUInt(ip) | ~ToUInt(mask));
        }

        public static bool IsInSameSubnet(IPAddress a, IPAddress b, IPAddress mask)
        {
            return GetNetworkAddress(a, mask).Equals(GetNetworkAddress(b, mask));
        }

        // The next address
        public static IPAddress IncrementHostIP(IPAddress ip)
        {
            return ConvertToIP(ToUInt(ip) + 1);
        }

        // The first address of the next subnet of the mask's size
        public static IPAddress IncrementNetworkIP(IPAddress ip, IPAddress mask)
        {
            return ConvertToIP((ToUInt(ip) & ToUInt(mask)) + ~ToUInt(mask) + 1);
        }

        // Orders addresses numerically: negative, zero or positive
        public static int CompareTo(IPAddress a, IPAddress b)
        {
            return ToUInt(a).CompareTo(ToUInt(b));
        }
    }
}
