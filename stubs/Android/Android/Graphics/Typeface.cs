// Stand-in of Android for this project: android.graphics.Typeface, a font family and style.
using Android.Content.Res;

namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public bool IsBold => Style.HasFlag(TypefaceStyle.Bold);

        public bool IsItalic => Style.HasFlag(TypefaceStyle.Italic);

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

        public static Typeface SansSerif { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface Serif { get; } = new Typeface("serif", TypefaceStyle.Normal);

        public static Typeface Monospace { get; } = new Typeface("monospace", TypefaceStyle.Normal);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);

        /// <summary>
        /// No file is read: the path becomes the family name, and a path that does not exist still
        /// gives a typeface, where Android fails.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);

        public static Typeface CreateFromFile(string path) => new Typeface(path, TypefaceStyle.Normal);
    }

    [Flags]
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }
}
