/*
 * Predefined button looks built as ButtonStyle records on top of ViewStyle, adding font weight,
 * font size, font colour and a compact-height flag. Each preset is a single shared instance
 * created once. Its setters are public, so writing to a preset changes it for every button that
 * uses it; a with expression gives a separate copy to modify.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record ButtonStyle : ViewStyle
    {
        /// <summary>
        /// Uses the same colours as Primary, but with larger text and rounded corners.
        /// </summary>
        public static ButtonStyle OkButton { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 20,
                BackgroundColor = Color.FromHexString("#4571A7"),
                FontColor = ColorGuide.White,
                CornerRadius = 12
            };

        public static ButtonStyle Primary { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                BackgroundColor = Color.FromHexString("#4571A7"),
                FontColor = ColorGuide.White
            };

        /// <summary>
        /// Gray fill with the border width forced to 0.
        /// </summary>
        public static ButtonStyle Disabled { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontColor = ColorGuide.White,
                FontSize = 13,
                BackgroundColor = ColorGuide.DisabledGray,
                BorderWidth = 0,
            };

        public static ButtonStyle PrimaryGreen { get; } =
            new ButtonStyle
            {
                FontColor = ColorGuide.White,
                Weight = Weight.Bold,
                FontSize = 13,
                BackgroundColor = ColorGuide.FairyTaleGreen
            };

        /// <summary>
        /// Shares its light fill with Dangerous, and only the font colour differs.
        /// </summary>
        public static ButtonStyle Secondary { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = ColorGuide.DarkBlue,
                BackgroundColor = Color.FromHexString("#EFEFF4")
            };

        /// <summary>
        /// The out variable borderColor is assigned by the As call in the FontColor initializer,
        /// and initializers run in the order written, so BorderColor can read it. FontSize.S is
        /// written out in full because inside this record the name FontSize refers to the int
        /// property, not the type.
        /// </summary>
        public static ButtonStyle SecondaryWhite { get; } = new ButtonStyle
        {
            FontColor = ColorGuide.DarkBlue.As<Color>(out var borderColor),
            FontSize = Nornetix.Core.Presentation.Common.Styles.FontSize.S,
            Weight = Weight.Bold,
            BorderColor = borderColor,
            BorderWidth = 1,
            BackgroundColor = ColorGuide.White
        };

        public static ButtonStyle Message { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = ColorGuide.White,
                BackgroundColor = ColorGuide.DarkBlue
            };

        /// <summary>
        /// Paired with Message: same weight and size, but gray text on a gray fill in place of
        /// white on dark blue.
        /// </summary>
        public static ButtonStyle MessageDisabled { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = "#999999".ToColor(),
                BackgroundColor = Color.FromHexString("#E1E1E1")
            };

        public static ButtonStyle White { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = Color.FromHexString("#333333"),
                BackgroundColor = Color.FromHexString("#FFFFFF"),
                BorderColor = Color.FromHexString("#E1E1E1"),
                BorderWidth = 1
            };

        public static ButtonStyle Dangerous { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = Color.FromHexString("#F56A67"),
                BackgroundColor = Color.FromHexString("#EFEFF4")
            };

        /// <summary>
        /// Unlike Dangerous, it uses a white fill with a light gray border of width 1.
        /// </summary>
        public static ButtonStyle DangerousV2 { get; } =
            new ButtonStyle()
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = ColorGuide.LightRed,
                BackgroundColor = ColorGuide.White,
                BorderWidth = 1,
                BorderColor = ColorGuide.LightGray,
            };

        /// <summary>
        /// Link and BoldLink share colours and SmallHeight; Link is light at size 15, and BoldLink
        /// is bold at size 13.
        /// </summary>
        public static ButtonStyle Link { get; } =
            new ButtonStyle()
            {
                Weight = Weight.Light,
                FontSize = 15,
                FontColor = Color.FromHexString("#4571A7"),
                BackgroundColor = Color.FromHexString("#00FFFFFF"),
                SmallHeight = true,
            };

        public static ButtonStyle BoldLink { get; } =
            new ButtonStyle
            {
                Weight = Weight.Bold,
                FontSize = 13,
                FontColor = Color.FromHexString("#4571A7"),
                BackgroundColor = Color.FromHexString("#00FFFFFF"),
                SmallHeight = true,
            };

        /// <summary>
        /// Sets no Weight or FontSize, so it keeps the default weight and the size of 13 from the
        /// property initializer.
        /// </summary>
        public static ButtonStyle AttachmentIcon { get; } =
            new ButtonStyle()
            {
                FontColor = ColorGuide.White,
                BackgroundColor = ColorGuide.DarkBlue,
                BorderColor = ColorGuide.Clear,
                BorderWidth = 0,
            };

        public Weight Weight { get; set; }

        public int FontSize { get; set; } = 13;

        public Color? FontColor { get; set; }

        /// <summary>
        /// False unless set; only Link and BoldLink turn it on.
        /// </summary>
        public bool SmallHeight { get; set; } = false;
    }
}
