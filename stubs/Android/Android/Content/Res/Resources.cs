// Stand-in of Android for this project: android.content.res.Resources, the app's resources read
// from its Resources/ folder (values/*.xml for strings, colours, dimensions...).
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id) => Format(ResourceTable.Value(ResourceTable.ValueOf(id).Value));

        public string GetString(int id, params Java.Lang.Object[] formatArgs)
            => string.Format(CultureInfo.CurrentCulture, JavaFormat(GetString(id)), formatArgs.Cast<object>().ToArray());

        public string GetText(int id) => GetString(id);

        public Color GetColor(int id) => Color.ParseColor(ResourceTable.Value(ResourceTable.ValueOf(id).Value).Trim());

        public Color GetColor(int id, Theme theme) => GetColor(id);

        public float GetDimension(int id) => ResourceTable.Dimension(ResourceTable.ValueOf(id).Value, DisplayMetrics);

        /// <summary>
        /// Math.Round sends halves to even, so 2.5 gives 2, and a small non-zero size can give 0;
        /// Android rounds halves up and gives at least one pixel.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        // The framework's animation times are Android's own (config_shortAnimTime 200 ms,
        // config_mediumAnimTime 400 ms); the app's integers come from its resources.
        public int GetInteger(int id) => id switch
        {
            Android.Resource.Integer.ConfigShortAnimTime => 200,
            Android.Resource.Integer.ConfigMediumAnimTime => 400,
            _ => int.Parse(ResourceTable.Value(ResourceTable.ValueOf(id).Value).Trim(), CultureInfo.InvariantCulture),
        };

        public bool GetBoolean(int id) => bool.Parse(ResourceTable.Value(ResourceTable.ValueOf(id).Value).Trim());

        public string[] GetStringArray(int id) => ResourceTable.ValueOf(id).Elements("item").Select(i => Format(ResourceTable.Value(i.Value))).ToArray();

        public Drawable GetDrawable(int id) => GetDrawable(id, null);

        public Drawable GetDrawable(int id, Theme theme) => new ResourceDrawable(id);

        public string GetResourceEntryName(int resid) => ResourceTable.NameOf(resid)?.Name ?? throw new NotFoundException($"Resource ID #0x{resid:x}");

        public string GetResourceTypeName(int resid) => ResourceTable.NameOf(resid)?.Type ?? throw new NotFoundException($"Resource ID #0x{resid:x}");

        public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.IdOf(defType, name) ?? 0;

        // Android's escapes in string values: \' \" \n, and surrounding quotes.
        static string Format(string text)
        {
            if (text == null)
                return null;
            if (text.Length >= 2 && text[0] == '"' && text[^1] == '"')
                text = text.Substring(1, text.Length - 2);
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }

        // Java's %s / %1$s / %d placeholders -> .NET's {0}.
        static string JavaFormat(string text)
        {
            var next = 0;
            // Width, precision and flags are dropped, so %.2f gives {0}, and %% stays doubled;
            // Java keeps them and prints a single %.
            return global::System.Text.RegularExpressions.Regex.Replace(text.Replace("{", "{{").Replace("}", "}}"), @"%(?:(\d+)\$)?[-#+ 0,(]*\d*(?:\.\d+)?[sdfS]",
                m => "{" + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++) + "}");
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }

        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// Only the view's own attributes are read; defStyleAttr, defStyleRes and the theme are
            /// ignored, unlike Android.
            /// </summary>
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(System, set, attrs);

            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(System, null, attrs);
        }
    }
}
