// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: the kinds of
// network access Connectivity reports.
namespace Microsoft.Maui.Networking;

public enum NetworkAccess
{
    None = 1,
    Local = 2,
    Internet = 4,
}
