using Android.Content;
using Android.Graphics;
using Android.Widget;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.UI.Droid.Extensions
{
    public static class SiteAppearanceExtensions
    {
        /// <summary>
        /// Shows a site's family and name, laid out in the holder, in the site's colours and fonts:
        /// an inverted site in white on its fill colour, the others in its text colour.
        /// </summary>
        public static void ApplySiteNameAppearence(this Appearance appearance, Context context, LinearLayout holder)
        {
            var family = holder.FindViewById<TextView>(Resource.Id.textview_siteList_family);
            var name = holder.FindViewById<TextView>(Resource.Id.textview_siteList_name);
            var textColor = appearance.Invert ? Color.White : Color.ParseColor(appearance.TextColor);

            holder.SetBackgroundColor(appearance.Invert ? Color.ParseColor(appearance.FillColor) : Color.Transparent);
            family.SetTextColor(textColor);
            name.SetTextColor(textColor);
            family.Typeface = Typeface.Create(appearance.FamilyFontName, TypefaceStyle.Normal);
            name.Typeface = Typeface.Create(appearance.NameFontName, TypefaceStyle.Normal);
        }
    }
}
