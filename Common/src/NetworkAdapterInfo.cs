using System.Net;
using System.Net.NetworkInformation;

namespace Common
{
    // IPv4 set-up of one host network adapter, as Net.GetHostNetworkInfo reads it
    public class NetworkAdapterInfo
    {
        public string name;
        public PhysicalAddress macAddress;
        public IPAddress ipAddress;
        public IPAddress subnet;
        public bool dhcpFlag;
        // Number of DHCP servers the adapter knows of
        public int dhcpServers;
        // False for an automatic private (169.254.x.x) address
        public bool isDnsEligible;
    }
}
