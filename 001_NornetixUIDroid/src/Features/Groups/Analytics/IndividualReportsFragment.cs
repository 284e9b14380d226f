/*
 * Builds a scrolling screen of per-resident reports: a title line, then two paged areas that both
 * page over ViewModel.Reports, with a previous/next resident switcher placed between them. Each
 * page factory receives one report and its own subscription scope `s`, so a page's bindings are
 * applied to that scope rather than to the fragment's Subscriptions. The title, the switcher and
 * the root behaviors are applied to the fragment-wide Subscriptions. The first paged area shows
 * resident info and the second shows an activity chart with statistics.
 */
using System;
using System.Reactive.Linq;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Groups.Analytics
{
	/// <summary>
	/// The attribute ties this fragment type to IndividualReportsViewModel.
	/// </summary>
	[NavigatableFragment(typeof(IndividualReportsViewModel))]
	public class IndividualReportsFragment : ReactiveFragment<IndividualReportsViewModel>, INavigationItemHost
	{
		/// <summary>
		/// Created once per fragment instance and never reassigned, because the property is
		/// get-only.
		/// </summary>
		public NavigationItem NavigationItem { get; } = new NavigationItem();
		
		/// <summary>
		/// Returns a new view tree on each call, and every binding in it is attached to a
		/// subscription scope. Calling it twice without disposing the scopes leaves two sets of
		/// bindings alive.
		/// </summary>
		public override Android.Views.View CreateView()
		{
			// The root fills its parent's width and sizes its height to its content. Its custom
			// behavior for the view model, extended with ShowState, is applied last, after the
			// whole tree is built.
			return new ScrollLayout(Context)
			{
				Item = new VerticalStackView(Context)
				{
					Items = new Android.Views.View[]
					{
						8.Dp().OfSpace(Context),
						new AppCompatTextView(Context).ApplyStyle(SymeraAnalyticsStyle.Default.PassTitle)
							.Multiline()
							.Behavior<AppCompatTextView, IObservable<string>>(ViewModel.PassTitle.PassTitle, Subscriptions, new BindTitle())
							.WithFrame(x => x
								.WidthOfParent()
								.HeightOfSelf()
								.HorizontalMargin(16.Dp())),
						8.Dp().OfSpace(Context),
						new DynamicPagesLayout<IndividualReportViewModel>(Context, Subscriptions)
						{
							HorizontalMargin = 16.Dp(),
							Source = ViewModel.Reports,
							Items = (report, s) => new VerticalStackView(Context)
							{
								Items = new Android.Views.View[]
								{
									8.Dp().OfSpace(Context),
									new ResidentInfoView()
										.ApplyStyle(ResidentInfoStyle.Default)
										.BehaviorFor(report.ResidentInfo)
										.Apply(s),
									8.Dp().OfSpace(Context)
								}
							}
						},
						new PrevNextSelectorView<IndividualReportViewModel>(Context)
							.ApplyStyle(ResidentSwitcherStyle.Default)
							.BehaviorFor(ViewModel.ResidentSelector)
							.Apply(Subscriptions)
							.WithFrame(_ => _
								.WidthOfParent()
								.Height(32.Dp())
								.HorizontalMargin(16.Dp())),
						new DynamicPagesLayout<IndividualReportViewModel>(Context, Subscriptions)
						{
							Source = ViewModel.Reports,
							Items = (report, s) => new ActivityChartWithStatisticsView(Context)
								.BehaviorFor(report.Chart)
								.Apply(s)
						}
					}
				}
			}
				.WithRelativeFrame(x => x
					.WidthOfParent()
					.HeightOfSelf())
				.CustomBehaviorFor(ViewModel)
				.With<ShowState>()
				.Apply(Subscriptions);
		}
	}
}
