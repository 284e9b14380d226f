/*
 * Builds a single row with the label "Remaining Time to Complete", an error icon and a value text
 * on the right, and binds that value text to a RemainingTimeViewModel. The constructor builds the
 * row once and keeps only the value text as a field, since it is the only part that changes.
 * BehaviorFor then connects the view model's Value to that text through the subscriptions the
 * behavior set supplies.
 */
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    public class RemainingTimeView : RowLayoutView, IBindable<RemainingTimeView, RemainingTimeViewModel>
    {
        private readonly AppCompatTextView value;

        public RemainingTimeView()
        {
            Spacing = 8;
            Paddings.Horizontal = 16;
            // The row and its value text get automation ids so they can be found by those ids.
            this.SetAutomationId("remaining_time");

            Items = new Cells()
                .LeftCenterVertical(
                    new AppCompatTextView(Context)
                        .ApplyStyle(RemainingStyle.Default.Title)
                        .Set("Remaining Time to Complete"))
                .Right(new AppCompatImageView(Context).Make(x => x
                        .SetImageResource(Resource.Drawable.ic_report_error)),
                    x => x.Width(16.Dp()).Height(16.Dp()).CenterVertical())
                .RightCenterVertical(
                    new AppCompatTextView(Context)
                        .As(out value)
                        .SetAutomationId("remaining_time_value")
                        .ApplyStyle(RemainingStyle.Default.Time)
                );
        }

        public BehaviorSet<RemainingTimeViewModel, RemainingTimeView> BehaviorFor(RemainingTimeViewModel viewModel)
            => new BehaviorSet<RemainingTimeViewModel, RemainingTimeView>(viewModel, this)
                .With(x =>
                {
                    // Only the value text is bound: ViewModel.Value drives it through a BindTitle
                    // behavior, with the subscriptions registered in x.Subscriptions.
                    x.View.value.Behavior(x.ViewModel.Value, x.Subscriptions,
                        new BindTitle());
                });
    }
}
