// Stand-in of Microsoft.AppCenter.Crashes for this project, written from its callers: a text file
// attached to a crash report.
namespace Microsoft.AppCenter.Crashes;

public class ErrorAttachmentLog
{
    private ErrorAttachmentLog(string text, string fileName)
    {
        Text = text;
        FileName = fileName;
    }

    internal string Text { get; }

    internal string FileName { get; }

    public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new(text, fileName);
}
