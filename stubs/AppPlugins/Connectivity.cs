/*
 * Stand-in for Plugin.Connectivity: the device counts as connected while any network interface,
 * the loopback one included, is not down.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus != OperationalStatus.Down);
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; set; } = new ConnectivityImplementation();
    }
}
