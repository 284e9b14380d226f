/*
 * Groups the styles for an activity chart's dimension and period pickers and its previous/next
 * period buttons. Default builds one ready-made set from the shared selectable-item and button
 * presets.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts
{
    public record ActivityChartStyle
    {
        public SelectableItemStyle<LabelStyle> Dimensions { get; set; } = new ();
        public SelectableItemStyle<LabelStyle> Periods { get; set; } = new ();
        public ButtonStyle PreviousPeriod { get; set; } = new ();
        public ButtonStyle NextPeriod { get; set; } = new ();
        public ButtonStyle DisabledButton { get; set; } = new ();

        /// <summary>
        /// Both period buttons take the same preset. Any style left unset keeps the fresh instance
        /// from its property initializer.
        /// </summary>
        public static ActivityChartStyle Default = new ()
        {
            Dimensions = SelectableItemStyle.Dimensions,
            Periods = SelectableItemStyle.Periods,
            NextPeriod = ButtonStyle.PrimaryGreen,
            PreviousPeriod = ButtonStyle.PrimaryGreen,
            DisabledButton = ButtonStyle.Disabled,
        };
    }
}
