/*
 * Builds a scrolling vertical screen of two horizontal selectors and an activity chart, all driven
 * by the editorial view model of the parent profile fragment. The first selector uses the chart's
 * dimension style and is bound to Earnings, the second uses the period style and is bound to
 * Periods. Each binding is registered in Subscriptions.
 */
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Helpers;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

namespace Nornetix.UI.Droid.Fragments.Person
{
    public class EditorialActivityChartFragment : ReactiveFragment<EditorialActivityChartViewModel>
    {
        /// <summary>
        /// The parent must be a PersonProfileFragment, or the as-cast yields null and reading
        /// ViewModel throws.
        /// </summary>
        public override EditorialActivityChartViewModel CreateModelInstance()
            => (ParentFragment as PersonProfileFragment).ViewModel.Edit;

        /// <summary>
        /// 8 dp spacers sit above each selector, and the chart follows the periods selector with no
        /// gap.
        /// </summary>
        public override View CreateView()
            => new ScrollLayout {
                Item = new VerticalStackView {
                    Items = new View[] {
                        8.Dp().OfSpace(),

                        new HorizontalSelectionView(Context, 16.Dp())
                            .ApplyStyle(ActivityChartStyle.Default.Dimensions)
                            .BehaviorFor(ViewModel.Earnings)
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
