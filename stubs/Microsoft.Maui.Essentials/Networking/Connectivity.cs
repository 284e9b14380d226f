// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: network access
// read from this machine's network interfaces; ConnectivityChanged follows the machine's address
// changes.
using System.Net.NetworkInformation;

namespace Microsoft.Maui.Networking;

public static class Connectivity
{
    private static NetworkAccess last;

    static Connectivity()
    {
        last = NetworkAccess;
        NetworkChange.NetworkAddressChanged += (_, _) =>
        {
            var access = NetworkAccess;
            if (access == last)
                return;
            last = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        };
    }

    public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    /// <summary>
    /// Internet when an interface other than loopback is up with a gateway, Local when one is up
    /// without, else None.
    /// </summary>
    public static NetworkAccess NetworkAccess
    {
        get
        {
            var up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up
                            && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToList();
            if (up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0))
                return NetworkAccess.Internet;
            return up.Count > 0 ? NetworkAccess.Local : NetworkAccess.None;
        }
    }
}
