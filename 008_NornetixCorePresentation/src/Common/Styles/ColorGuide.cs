/*
 * Holds the named palette as static readonly colors, each parsed once from a hex string by
 * ColorExtensions.ToColor when the class is first initialized. Other style classes read these
 * fields, but several still pass the same strings straight to ToColor or Color.FromHexString, so
 * changing a value here does not reach those copies. The fields are readonly rather than const
 * because Color is not a type C# allows as a constant. If ToColor throws for any entry, the whole
 * type fails to initialize and every later access throws TypeInitializationException.
 */
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public static class ColorGuide
    {
        public static readonly Color DarkBlue = ColorExtensions.ToColor("#4571A7");
        public static readonly Color BrightBlue = ColorExtensions.ToColor("#2D9CDB");
        public static readonly Color SoftYellow = ColorExtensions.ToColor("#F8D56E");
        public static readonly Color SoftBlue = ColorExtensions.ToColor("#82A1DB");
        public static readonly Color LimeGreen = ColorExtensions.ToColor("#6AB197");

        public static readonly Color SoftOrange = ColorExtensions.ToColor("#EFA868");
        public static readonly Color SoftRed = ColorExtensions.ToColor("#9E3C61");
        public static readonly Color DesaturatedCyan = ColorExtensions.ToColor("#83BDC9");
        public static readonly Color DarkOrange = ColorExtensions.ToColor("#EBBE6B");
        public static readonly Color Mango = ColorExtensions.ToColor("#EB9267");

        public static readonly Color SoftPink = ColorExtensions.ToColor("#EE4E66");
        public static readonly Color Red = ColorExtensions.ToColor("#E7284B");
        public static readonly Color ClearBlue = ColorExtensions.ToColor("#678FDF");
        public static readonly Color DirtyBlue = ColorExtensions.ToColor("#636DC1");
        public static readonly Color DarkMagenta = ColorExtensions.ToColor("#9055DA");

        public static readonly Color Magenta = ColorExtensions.ToColor("#9943CA");
        public static readonly Color SoftMagenta = ColorExtensions.ToColor("#B24AAE");
        public static readonly Color Grass = ColorExtensions.ToColor("#709352");
        public static readonly Color DirtyYellow = ColorExtensions.ToColor("#D6AF57");
        public static readonly Color SoftMango = ColorExtensions.ToColor("#EB875F");

        public static readonly Color BrightRed = ColorExtensions.ToColor("#F43A44");
        public static readonly Color DirtyRed = ColorExtensions.ToColor("#D50039");
        public static readonly Color Violet = ColorExtensions.ToColor("#A149E2");
        public static readonly Color DarkViolent = ColorExtensions.ToColor("#B02CDA");
        public static readonly Color SoftViolent = ColorExtensions.ToColor("#C800E6");

        public static readonly Color BrightViolent = ColorExtensions.ToColor("#C502C7");


        /// <summary>
        /// Black, Gray and LightGray hold the same hex strings that LabelStyle and CheckboxStyle
        /// also spell out inline.
        /// </summary>
        public static readonly Color DisabledGray = ColorExtensions.ToColor("#C5C5C5");
        public static readonly Color Black = ColorExtensions.ToColor("#333333");
        public static readonly Color Gray = ColorExtensions.ToColor("#999999");
        public static readonly Color LightGray = ColorExtensions.ToColor("#E1E1E1");
        public static readonly Color ConcreteGray = ColorExtensions.ToColor("#f3f3f3");
        public static readonly Color White = ColorExtensions.ToColor("#FFFFFF");

        public static readonly Color LightRed = ColorExtensions.ToColor("#FF5C5C");
        public static readonly Color Silver = ColorExtensions.ToColor("#C0C0C0");
        public static readonly Color SilverLakeBlue = ColorExtensions.ToColor("#658ab6");
        public static readonly Color Gray86 = ColorExtensions.ToColor("#DBDBDB");
        public static readonly Color WhiteBlue = ColorExtensions.ToColor("#E0EAFB");
        /// <summary>
        /// This is the only entry given with eight hex digits instead of six; ToColor decides how
        /// they map to channels.
        /// </summary>
        public static readonly Color Clear = ColorExtensions.ToColor("#00FFFFFF");
        public static readonly Color FairyTaleGreen = ColorExtensions.ToColor("#85D051");

        /// <summary>
        /// Bittersweet's string also appears inline in LabelStyle.Warning.
        /// </summary>
        public static readonly Color Bittersweet = ColorExtensions.ToColor("#F56A67");
        public static readonly Color DarkDirtyBlue = ColorExtensions.ToColor("#324971");
    }


}
