/*
 * Base record for view appearance: background, border width, border color and corner radius, each
 * nullable so a style can leave any of them unset. Static presets cover separators, content
 * pickers, disabled inputs and boxes. Records such as the switcher and text edit styles extend it
 * with their own settings.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record ViewStyle
    {
        /// <summary>
        /// Each preset is a single shared instance with public setters, so changing a property on
        /// one changes it wherever that preset is used. A with-expression gives a separate copy.
        /// </summary>
        public static readonly ViewStyle Separator = new ViewStyle
        {
            BackgroundColor = Color.FromHexString("#EFEFF4")
        };

        public static readonly ViewStyle DarkSeparator = new ViewStyle
        {
            BackgroundColor = ColorGuide.LightGray
        };

        public static readonly ViewStyle LightSeparator = new ViewStyle
        {
            BackgroundColor = ColorGuide.ConcreteGray
        };

        public static readonly ViewStyle WhiteSeparator = new ViewStyle
        {
            BackgroundColor = ColorGuide.White
        };

        public static readonly ViewStyle TabsHeaderSeparator = new ViewStyle
        {
            BackgroundColor = ColorGuide.DarkBlue
        };

        public static ViewStyle ContentPicker { get; } = new ViewStyle
        {
            BackgroundColor = Color.FromHexString("#E0EAFB")
        };

        public static ViewStyle DisabledInput { get; } = new ViewStyle
        {
            BackgroundColor = Color.FromHexString("#E1E1E1")
        };

        /// <summary>
        /// Box and BoxDark differ only in background, and both take their colors from
        /// AnalyticsColors.
        /// </summary>
        public static ViewStyle Box { get; } = new()
        {
            BackgroundColor = AnalyticsColors.SectionBackground,
            BorderWidth = 1,
            BorderColor = AnalyticsColors.Border
        };

        public static ViewStyle BoxDark { get; } = new()
        {
            BackgroundColor = AnalyticsColors.DarkSectionBackground,
            BorderWidth = 1,
            BorderColor = AnalyticsColors.Border
        };
        
        public static ViewStyle ControlBox { get; } = new()
        {
            BorderWidth = 1,
            BorderColor = "#DBDBDB".ToColor()
        };

        public Color? BackgroundColor { get; set; }

        public int? BorderWidth { get; set; }

        public Color? BorderColor { get; set; }

        public int? CornerRadius { get; set; }
    }
}
