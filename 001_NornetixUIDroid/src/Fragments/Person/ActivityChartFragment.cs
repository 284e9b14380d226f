using Android.Views;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Fragments.Person
{
    /// <summary>
    /// A profile's activity chart section (learning, sharing or care): the dimension and period
    /// selectors above the chart, and the member's ranks under it. Each kind takes its view model
    /// from the parent profile fragment.
    /// </summary>
    public abstract class ActivityChartFragment : BaseViewModelFragmentWithoutCleanup<ActivityChartViewModel>
    {
        public override View CreateView()
            => new ScrollLayout {
                Item = new VerticalStackView {
                    Items = new View[] {
                        8.Dp().OfSpace(),

                        new ActivityChartWithStatisticsView(Context)
                            .BehaviorFor(ViewModel)
                            .Apply(Subscriptions),
                    },
                },
            };
    }
}
