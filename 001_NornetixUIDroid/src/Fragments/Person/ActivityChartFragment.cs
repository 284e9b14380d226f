using Android.Views;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Fragments.Person
{
    /// <summary>
    /// A profile's activity chart section (learning or sharing): the dimension and period selectors
    /// above the chart. Each kind takes its view model from the parent profile fragment.
    /// </summary>
    public abstract class ActivityChartFragment : ReactiveFragment<ActivityChartViewModel>
    {
        public override View CreateView()
            => new ScrollLayout {
                Item = new VerticalStackView {
                    Items = new View[] {
                        8.Dp().OfSpace(),

                        new HorizontalSelectionView(Context, 16.Dp())
                            .ApplyStyle(ActivityChartStyle.Default.Dimensions)
                            .BehaviorFor(ViewModel.Dimensions)
                            .Apply(Subscriptions),

                        8.Dp().OfSpace(),

                        new HorizontalSelectionView(Context, 16.Dp())
                            .ApplyStyle(ActivityChartStyle.Default.Periods)
                            .BehaviorFor(ViewModel.Periods)
                            .Apply(Subscriptions),

                        new ActivityChartView(Context)
                            .BehaviorFor(ViewModel)
                            .Apply(Subscriptions),
                    },
                },
            };
    }
}
