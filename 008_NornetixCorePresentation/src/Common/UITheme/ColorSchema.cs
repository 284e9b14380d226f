/*
 * Holds the app's current colour palette in the static Current and maps UI roles, such as the
 * status bar or toolbar, onto the palette's shades. The role properties read Current on every
 * access, so after SetCurrent, later reads return the new colours. Both SetCurrent overloads fall
 * back to a fresh default palette on null input.
 */
using Nornetix.Core.DataContracts;

namespace Nornetix.Core.Presentation.Common.UITheme
{
    public class ColorSchema
    {
        #region Common colors

        public static string SpecialitiesGeneralColor = "#999999";

        #endregion

        private ColorSet colors;

        private ColorSchema()
        {
        }

        /// <summary>
        /// Starts as the default palette, so the role properties work before any SetCurrent call.
        /// </summary>
        public static ColorSchema Current { get; private set; } = ColorSchema.CreateDefault();

        public static string StatusBarBackground => ColorSchema.Current.colors.ExtraDark;

        public static string NavigationBarBackground => ColorSchema.Current.colors.Dark;

        public static string MainMenuBackground => ColorSchema.Current.colors.ExtraDark;

        public static string MainMenuActiveBackground => ColorSchema.Current.colors.Medium;

        public static string MainMenuDelimeter => ColorSchema.Current.colors.Medium;

        public static string StateSwitchBackground => ColorSchema.Current.colors.Dark;

        public static string ToolBarBackground => ColorSchema.Current.colors.Dark;

        public static string ContentPopupHeaderBackground => ColorSchema.Current.colors.Light;

        public static string ContentPopupHeaderNestedBackground => ColorSchema.Current.colors.Medium;

        public static string RefreshTintColor => ColorSchema.Current.colors.Dark;

        public static ColorSchema CreateDefault() => new ColorSchema
        {
            colors = new ColorSet
            {
                ExtraDark = "#102654",
                Dark = "#314b7d",
                Medium = "#395685",
                Light = "#3b5787",
                ExtraLight = "#5372a6",
            },
        };

        /// <summary>
        /// A schema without a ColorSet counts as missing and is replaced by a new default.
        /// </summary>
        public static void SetCurrent(ColorSchema schema)
        {
            if (schema?.colors == null)
            {
                ColorSchema.Current = ColorSchema.CreateDefault();
                return;
            }

            ColorSchema.Current = schema;
        }

        public static void SetCurrent(ColorSet colors)
        {
            if (colors == null)
            {
                ColorSchema.Current = ColorSchema.CreateDefault();
                return;
            }

            // Swaps the colours on the existing Current instance instead of creating a new one, so
            // anything holding that instance sees the new set.
            ColorSchema.Current.colors = colors;
        }

        public string GetSpecialtyColor(string specialtyId)
        {
            // A null id is looked up under the empty-string key, and any unknown id gets
            // SpecialitiesGeneralColor.
            if (!colors.SpecialtiesColors.TryGetValue(specialtyId ?? string.Empty, out string hex))
            {
                return SpecialitiesGeneralColor;
            }

            return hex;
        }
    }
}
