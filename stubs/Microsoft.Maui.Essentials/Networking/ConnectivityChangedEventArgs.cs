// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: what
// Connectivity.ConnectivityChanged passes on.
namespace Microsoft.Maui.Networking;

public class ConnectivityChangedEventArgs : EventArgs
{
    public ConnectivityChangedEventArgs(NetworkAccess access)
    {
        NetworkAccess = access;
    }

    public NetworkAccess NetworkAccess { get; }
}
