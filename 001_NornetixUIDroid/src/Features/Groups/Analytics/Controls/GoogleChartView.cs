/*
 * Hosts a chart as a web control that fills a white relative layout, and binds it to chart view
 * models. For a plain chart view model, the web control's own behaviors are applied, but its stock
 * load-and-reload behavior is swapped for the nested LoadAndReload. For a bar chart view model,
 * that same chart binding is applied to the view model's Chart, and the web control's height
 * follows the view model's Height stream. All subscriptions go into the scope passed to Apply, so
 * one disposal ends the whole binding.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using static Android.Views.ViewGroup;
using GoogleColor = Android.Graphics.Color;


namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    public class GoogleChartView : RelativeLayout,
        IBindable<GoogleChartView, IGoogleChartViewModel>,
        IBindable<GoogleChartView, BarChartViewModel>
    {
        /// <summary>
        /// Only child of this layout; the bar chart binding replaces its layout parameters to
        /// change its height.
        /// </summary>
        private readonly WebControl chart;

        public GoogleChartView(Context? context = null)
            : base(context.SelfOrCurrent())
        {
            // Both this layout and the web control are painted white, so no other colour shows
            // while the page loads or around a shorter chart.
            this.Background = new ColorDrawable(GoogleColor.White);
            new WebControl(Context) { Background = new ColorDrawable(GoogleColor.White) }
                .As(out chart)
                .AddInto(this, x => x.WidthOfParent().HeightOfParent());
        }

        public BehaviorSet<IGoogleChartViewModel, GoogleChartView> BehaviorFor(IGoogleChartViewModel viewModel)
        {
            return new BehaviorSet<IGoogleChartViewModel, GoogleChartView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Removing WebControl.LoadAndReload before adding the nested LoadAndReload
                    // keeps the two from both reacting to the same state changes.
                    v.chart.BehaviorFor(vm)
                        .Without<WebControl.LoadAndReload>()
                        .With<LoadAndReload>()
                        .Apply(s);
                });
        }

        public BehaviorSet<BarChartViewModel, GoogleChartView> BehaviorFor(BarChartViewModel viewModel)
        {
            return new BehaviorSet<BarChartViewModel, GoogleChartView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    v.BehaviorFor(vm.Chart).Apply(s);
                    // DistinctUntilChanged skips repeated equal heights, so the layout parameters
                    // are not reset for the same value; width stays matched to the parent.
                    vm.Height
                        .DistinctUntilChanged()
                        .Subscribe(h => v.chart.LayoutParameters = RelativeLayoutParameters.Begin()
                            .WidthOfParent()
                            .Height(h.Dp()))
                        .InScopeOf(s);
                });
        }

        public class LoadAndReload : IBehavior<ILoadable, WebControl>
        {
            public void Apply(ILoadable viewModel, WebControl view, CompositeDisposable subscriptions)
            {
                // Each Error state schedules a reload that calls the control's Retry.
                view.CurrentState
                    .Where(x => x == WebControl.RequestState.Error)
                    .Subscribe(_ => view.SetNeedsReload(view.Retry))
                    .InScopeOf(subscriptions);

                // The spinner is cleared only when both flags agree: the page is in the Normal
                // state and the view model is not busy.
                view.CurrentState
                    .Select(x => x == WebControl.RequestState.Normal)
                    .ForEachOf(viewModel.IsBusy.Select(isBusy => !isBusy))
                    .Where(x => x.Item1 && x.Item2)
                    .Subscribe(_ => view.SetNormal())
                    .InScopeOf(subscriptions);

                // The loading overlay is shown when either side is busy, whether the page is
                // loading or the view model reports IsBusy.
                view.CurrentState
                    .Select(x => x == WebControl.RequestState.Busy)
                    .ForEachOf(viewModel.IsBusy.Select(isBusy => isBusy))
                    .Where(x => x.Item1 || x.Item2)
                    .Subscribe(_ => view.SetBusy(new Activities.Cases.PostNewCase.Controls.FullScreenBlockLoadingView(view.Context, 0.3f)))
                    .InScopeOf(subscriptions);
            }
        }
    }
}
