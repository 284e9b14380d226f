using System.Text.RegularExpressions;
using Android.Content;
using Android.Text;
using Java.Lang;
using Nornetix.UI.Droid.Framework.Text;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Message and comment bodies as spannable text whose web addresses open in the browser, or
    /// through the caller's action.
    /// </summary>
    public static class TextFormattingUtil
    {
        private static readonly Regex WebAddress = new Regex(@"(https?://|www\.)[^\s]+", RegexOptions.IgnoreCase);

        public static ICharSequence GetMessageFormatted(Context context, string text) =>
            GetMessageFormatted(text, url => context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url))));

        /// <summary>
        /// The web addresses open through the given action.
        /// </summary>
        public static ICharSequence GetMessageFormatted(string text, System.Action<string> open)
        {
            var formatted = new SpannableString(text ?? string.Empty);
            foreach (Match match in WebAddress.Matches(text ?? string.Empty))
            {
                var url = match.Value.StartsWith("www.", System.StringComparison.OrdinalIgnoreCase) ? "http://" + match.Value : match.Value;
                formatted.SetSpan(
                    new LinkSpan { Action = _ => open(url) },
                    match.Index,
                    match.Index + match.Length,
                    SpanTypes.ExclusiveExclusive);
            }

            return formatted;
        }
    }
}
