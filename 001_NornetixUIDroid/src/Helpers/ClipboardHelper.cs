/*
 * Replaces the system clipboard's primary clip with a plain-text clip carrying the given label and
 * text.
 */
using Android.Content;

namespace Nornetix.UI.Droid.Helpers
{
    public static class ClipboardHelper
    {
        public static void CopyToClipboard(this Context context, string label, string text)
        {
            var clipboard = (ClipboardManager)context.GetSystemService(Context.ClipboardService);
            var clip = ClipData.NewPlainText(label, text);
            clipboard.PrimaryClip = clip;
        }
    }
}
