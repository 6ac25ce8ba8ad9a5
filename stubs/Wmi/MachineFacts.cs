// Stand-in for the WMI queries ComputerInfoUtil makes (Win32_NetworkAdapterConfiguration,
// Win32_ComputerSystemProduct), which Mono does not implement (NotImplementedException). Off
// Windows, ComputerInfoUtil asks here instead: the first IP-enabled adapter from the runtime's
// NetworkInterface list (MAC as WMI writes it, its first IPv4 address), and the machine id
// (/etc/machine-id) in the GUID form of a product IdentifyingNumber.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BrimeTor.Util
{
    public static class MachineFacts
    {
        private static NetworkInterface FirstAdapter()
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && n.GetPhysicalAddress().GetAddressBytes().Length == 6
                && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
        }

        /// <summary>"AA:BB:CC:DD:EE:FF", or "" when no adapter is up.</summary>
        public static string MacAddress()
        {
            NetworkInterface n = FirstAdapter();
            return n == null ? "" : string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        public static string IPAddress()
        {
            NetworkInterface n = FirstAdapter();
            if (n == null)
            {
                return "";
            }
            return n.GetIPProperties().UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Address.ToString();
        }

        /// <summary>The machine id as "XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX", or "" when there is none.</summary>
        public static string SystemId()
        {
            foreach (string path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(path))
                {
                    string id = File.ReadAllText(path).Trim();
                    Guid g;
                    if (Guid.TryParseExact(id, "N", out g))
                    {
                        return g.ToString("D").ToUpperInvariant();
                    }
                }
            }
            return "";
        }
    }
}
