/*
 * A vertical stack holding a web view and, under it, two equally wide buttons, wired to an
 * IStatisticsChartViewModel through BehaviorFor. Width flows from the web view's layout to the
 * view model, and chart addresses flow back into the web view on the main thread. Each button
 * mirrors its view model's title, visibility and enabled state, and runs its operation on click.
 * Every subscription joins the subscriptions collection handed to the behavior, so they all end
 * together.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Fragments.Person
{
    /// <summary>
    /// A profile's activity chart: the chart page the view model names, loaded into a web view that
    /// tells the view model its width, with the previous and next period buttons under it.
    /// </summary>
    public class ActivityChartView : VerticalStackView
    {
        private readonly WebView chart;
        private readonly AppCompatButton previous;
        private readonly AppCompatButton next;

        public ActivityChartView(Context context = null) : base(context.SelfOrCurrent())
        {
            Spacing = 8.Dp();
            chart = new WebView(Context);
            chart.SetBackgroundColor(Color.White);
            // Setting a minimum of 300 dp, converted to pixels, gives the chart room before a page
            // loads.
            chart.SetMinimumHeight(300.Dp().Px);
            previous = new AppCompatButton(Context);
            next = new AppCompatButton(Context);
            Items = new View[]
            {
                chart,
                new EquallyDistributedHorizontalStackView(Context)
                {
                    Spacing = 8.Dp(),
                    Items = new View[] { previous, next }
                }
            };
        }

        public BehaviorSet<IStatisticsChartViewModel, ActivityChartView> BehaviorFor(IStatisticsChartViewModel viewModel)
        {
            return new BehaviorSet<IStatisticsChartViewModel, ActivityChartView>(viewModel, this)
                .With((vm, view, subscriptions) =>
                {
                    // The chart page is laid out for the web view's width, so each new width is
                    // handed to the view model, which then names a new page.
                    Observable.FromEventPattern<LayoutChangeEventArgs>(
                            h => view.chart.LayoutChange += h,
                            h => view.chart.LayoutChange -= h)
                        .Select(_ => view.chart.Width)
                        .DistinctUntilChanged()
                        .Subscribe(width => vm.Width = width)
                        .InScopeOf(subscriptions);

                    // WebView must be used on the UI thread, so the addresses are switched to it
                    // before LoadUrl.
                    vm.Chart
                        .OnMainThread()
                        .Subscribe(uri => view.chart.LoadUrl(uri))
                        .InScopeOf(subscriptions);

                    Bind(vm.Previous, view.previous, ActivityChartStyle.Default.PreviousPeriod, subscriptions);
                    Bind(vm.Next, view.next, ActivityChartStyle.Default.NextPeriod, subscriptions);
                });
        }

        private static void Bind(ITextButtonViewModelV2 button, AppCompatButton view, Core.Presentation.Common.Styles.ButtonStyle style,
            System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            // TextChanged is not seeded with the current value, so the current title is copied
            // first; visibility and enabled state use StartWith instead.
            view.Text = button.Title.Text;
            button.Title.TextChanged
                .OnMainThread()
                .Subscribe(text => view.Text = text)
                .InScopeOf(subscriptions);
            button.Visibility.VisibilityChanged
                .StartWith(button.Visibility.IsVisible)
                .OnMainThread()
                .Subscribe(visible => view.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible)
                .InScopeOf(subscriptions);
            button.Enability.EnabledChanged
                .StartWith(button.Enability.IsEnabled)
                .OnMainThread()
                .Subscribe(enabled =>
                {
                    view.Enabled = enabled;
                    // A disabled button gets the shared disabled style, and an enabled one gets
                    // its own period style back.
                    view.ApplyStyle(enabled ? style : ActivityChartStyle.Default.DisabledButton);
                })
                .InScopeOf(subscriptions);
            view.ObserveClick()
                .Subscribe(_ => button.Execution.Operation.Run())
                .InScopeOf(subscriptions);
        }
    }
}
