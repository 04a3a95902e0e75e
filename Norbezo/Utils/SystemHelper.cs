using System.Linq;
using System.Net.NetworkInformation;

namespace Norbezo.Utils
{
    public static class SystemHelper
    {
        /// <summary>
        /// MAC address of the first network interface that is up and not loopback, as
        /// PhysicalAddress.ToString writes it; empty when there is none.
        /// </summary>
        public static string GetMacAddress()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
        }
    }
}
