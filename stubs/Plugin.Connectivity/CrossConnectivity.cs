// Stand-in for the Plugin.Connectivity plug-in: reads the machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        // An interface that is up counts, loopback included.
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
    }
}
