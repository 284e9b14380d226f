// Stand-in of Android for this project: android.content.ClipboardManager and ClipData, the clipboard's content.
namespace Android.Content
{
    public class ClipboardManager : Java.Lang.Object
    {
        /// <summary>
        /// Held in this process's memory only; nothing reaches the system clipboard.
        /// </summary>
        public ClipData PrimaryClip { get; set; }

        public bool HasPrimaryClip => PrimaryClip != null;
    }

    public class ClipData : Java.Lang.Object
    {
        ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        public string Label { get; }

        public string Text { get; }

        public int ItemCount => 1;

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }
}
