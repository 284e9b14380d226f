/*
 * Extends ButtonStyle with an optional tint color and send-message presets, one derived from the
 * other.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;
using ColorOfNet = System.Drawing.Color;
namespace Nornetix.Core.Presentation.Common.Styles
{
    public record ButtonWithImageStyle : ButtonStyle
    {
        public Color? TintColor { get; set; }

        /// <summary>
        /// Each read builds a fresh instance, so callers may change it freely.
        /// </summary>
        public static ButtonWithImageStyle SendMessageStyle => new()
        {
            TintColor = ColorGuide.Gray,
            FontColor = ColorGuide.Black,
            FontSize = Nornetix.Core.Presentation.Common.Styles.FontSize.M
        };

        /// <summary>
        /// The with copy keeps the tint and font color and only shrinks the font.
        /// </summary>
        public static ButtonWithImageStyle SendMessageSmallStyle => SendMessageStyle with { FontSize = Nornetix.Core.Presentation.Common.Styles.FontSize.S };
    }

}
