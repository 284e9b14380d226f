/*
 * Defines the look of a two-state button whose frame, title and tip each have a normal and a
 * selected style, with a shared Default preset. Title and Tip are read-only, so the constructor
 * must create their instances before an object initializer can fill them. Default relies on this
 * through its nested initializers.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record SwitcherButtonStyle: SelectableItemStyle<ViewStyle>
    {
        private readonly SelectableItemStyle<LabelStyle> title;
        private readonly SelectableItemStyle<LabelStyle> tip;

        /// <summary>
        /// The tip uses the title's two text colors in reverse. It takes the selected title color
        /// while the button is normal, and the normal title color while the button is selected.
        /// </summary>
        public static SwitcherButtonStyle Default { get; } = new SwitcherButtonStyle()
        {
            Normal = new ViewStyle
            {
                BorderWidth = 1,
                BorderColor = "#959599".ToColor(),
                BackgroundColor = "#EFEFF4".ToColor()
            },
            Selected = new ViewStyle
            {
                BorderWidth = 1,
                BorderColor = "#4571A7".ToColor(),
                BackgroundColor = "#EFEFF4".ToColor()
            },
            Title =
            {
                Normal = new LabelStyle
                {
                    FontSize = 14,
                    TextColor = "#959599".ToColor(),
                },
                Selected = new LabelStyle
                {
                    FontSize = 14,
                    TextColor = "#4571A7".ToColor(),
                }
            },
            Tip =
            {
                Normal = new LabelStyle
                {
                    FontSize = 11,
                    TextColor = "#4571A7".ToColor(),
                },
                Selected = new LabelStyle
                {
                    FontSize = 11,
                    TextColor = "#959599".ToColor(),
                }
            }
        };

        public SelectableItemStyle<LabelStyle> Title => title;

        public SelectableItemStyle<LabelStyle> Tip => tip;

        /// <summary>
        /// A with-expression copies these references, so a copy and its source share the same Title
        /// and Tip objects.
        /// </summary>
        public SwitcherButtonStyle()
        {
            title = new SelectableItemStyle<LabelStyle>();
            tip = new SelectableItemStyle<LabelStyle>();
        }
    }
}
