/*
 * Builds the Activity By Residents screen as a scrolling stack: a space, the pass title, the
 * report drop-down and a DynamicPagesLayout of report views, all wrapped in a TryAgainView bound
 * to the view model. The drop-down and the pages share ViewModel.Menu. Each page's item is a
 * localizable report type, and its view is bound to the entry of ViewModel.Reports whose
 * ReportType equals that type's Value. Bindings go into Subscriptions, or into the page's own
 * disposable for a report view.
 */
using System.Linq;
using Android.Views;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Groups.Analytics
{
    /// <summary>
    /// Activity By Residents: the group's pass, the report picked from those the server offers for
    /// the group, and that report's periods; a failed load of the reports offers a retry.
    /// </summary>
    [NavigatableFragment(typeof(ActivityByResidentStatisticsViewModel))]
    public class ActivityByResidentStatisticsFragment : ReactiveFragment<ActivityByResidentStatisticsViewModel>, INavigationItemHost
    {
        /// <summary>
        /// The navigation item this screen exposes to its host.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View CreateView()
        {
            // The TryAgainView wraps all the content, and its retry is bound to the view model
            // below.
            var view = new TryAgainView(Context, Subscriptions)
            {
                Item = new ScrollLayout(Context)
                {
                    Item = new VerticalStackView(Context)
                    {
                        Items = new View[]
                        {
                            8.Dp().OfSpace(Context),
                            new PassTitleView()
                                .BehaviorFor(ViewModel.PassTitle)
                                .Apply(Subscriptions),
                            new SingleLineTitledDropDownView(Context)
                                .SetAutomationId("report")
                                .BindWith(ViewModel.Menu, Subscriptions, ChildFragmentManager),
                            8.Dp().OfSpace(Context),
                            new DynamicPagesLayout<Localizable<ActivityByResidentReportType>>(Context, Subscriptions)
                            {
                                HorizontalMargin = 16.Dp(),
                                Source = ViewModel.Menu,
                                Items = (type, s) => new ActivityByResidentReportView(Context)
                                    .BehaviorFor(ViewModel.Reports.First(x => x.ReportType == type.Value))
                                    .Apply(s)
                            }
                        }
                    }
                }
            };

            // The wrapper is bound to the whole view model, and its binding is kept in
            // Subscriptions.
            return view
                .BehaviorFor(ViewModel)
                .Apply(Subscriptions);
        }
    }
}
