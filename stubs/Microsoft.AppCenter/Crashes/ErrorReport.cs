// Stand-in of Microsoft.AppCenter.Crashes for this project, written from its callers: the crash a
// GetErrorAttachments callback is asked about.
namespace Microsoft.AppCenter.Crashes;

public class ErrorReport
{
}
