/*
 * View style for editable text. Unless set otherwise, font size is 13 and text color is parsed
 * from #FFFFFF.
 */
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record TextEditStyle: ViewStyle
    {
        public int FontSize { get; set; }

        public Color TextColor { get; set; }

        public TextEditStyle()
        {
            FontSize = 13;
            TextColor = Color.FromHexString("#FFFFFF");
        }
    }
}
