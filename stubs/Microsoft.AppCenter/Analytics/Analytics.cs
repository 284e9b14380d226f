// Stand-in of Microsoft.AppCenter.Analytics for this project, written from its callers: the
// service AppCenter.Start is given; nothing is sent.
namespace Microsoft.AppCenter.Analytics;

public static class Analytics
{
}
