/*
 * Defines the look of a toggle switch: its own background, a label style, and On and Off state
 * styles that add a pointer color to the usual view settings. Default gives both states the same
 * background. Off differs only through a pointer that matches that background and a border of
 * width 2.
 */
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record SwitcherStyle: ViewStyle
    {
        private readonly LabelStyle label;
        private readonly SwitcherStyle.StateStyle on;
        private readonly SwitcherStyle.StateStyle off;

        public static SwitcherStyle Default { get; } = new SwitcherStyle()
        {
            BackgroundColor = ColorGuide.Clear,
            Label =
            {
                FontSize = 15,
                TextColor = "#333333".ToColor()
            },
            On =
            {
                BackgroundColor = "#EFEFEF".ToColor(),
                PointerColor = "#333333".ToColor(),
                BorderWidth = 0
            },
            Off =
            {
                BackgroundColor = "#EFEFEF".ToColor(),
                PointerColor = "#EFEFEF".ToColor(),
                BorderWidth = 2,
                BorderColor = "#333333".ToColor()
            }
        };

        public LabelStyle Label => label;

        public SwitcherStyle.StateStyle On => on;

        public SwitcherStyle.StateStyle Off => off;

        /// <summary>
        /// Label, On and Off are read-only, so these instances must exist before the nested
        /// initializers in Default set their members.
        /// </summary>
        public SwitcherStyle()
        {
            label = new LabelStyle();
            on = new SwitcherStyle.StateStyle();
            off = new SwitcherStyle.StateStyle();
        }

        public record StateStyle: ViewStyle
        {
            public CrossCutting.Colors.Color? PointerColor { get; set; }
        }
    }
}
