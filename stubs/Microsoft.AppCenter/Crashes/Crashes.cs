// Stand-in of Microsoft.AppCenter.Crashes for this project, written from its callers: errors and
// crashes (with their attachments) are recorded by AppCenter.Record, nothing is sent.
using System.Text;

namespace Microsoft.AppCenter.Crashes;

public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

public static class Crashes
{
    public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

    public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
    {
        var text = new StringBuilder().AppendLine(exception.ToString());
        foreach (var property in properties ?? new Dictionary<string, string>())
            text.AppendLine($"{property.Key}: {property.Value}");
        AppCenter.Record("error", text.ToString());
    }

    internal static void RecordCrash(Exception exception)
    {
        var text = new StringBuilder().AppendLine(exception.ToString());
        foreach (var attachment in GetErrorAttachments?.Invoke(new ErrorReport()) ?? [])
            text.AppendLine($"[{attachment.FileName}]").AppendLine(attachment.Text);
        AppCenter.Record("crash", text.ToString());
    }
}
