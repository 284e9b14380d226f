/*
 * Lays out a vertical panel with a styled header row above a web content area, then wires both to
 * a CountriesViewModel. The header row holds a count label inside a loadable container, so a
 * loading overlay with a transparent background can cover the count, with a title label beside it.
 * BehaviorFor attaches each child's bindings to one shared subscription set. The nested
 * HeightBasedOnData behavior resizes the web control whenever the view model reports a new height.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Polls.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details
{
    public class CountriesView : VerticalStackView, IBindable<CountriesView, CountriesViewModel>
    {
        /// <summary>
        /// Captured through As(out ...) while the layout tree is built, so BehaviorFor can bind it
        /// later without searching the view hierarchy.
        /// </summary>
        private readonly AppCompatTextView count;
        private readonly AppCompatTextView title;
        private readonly WebControl content;
        private readonly LoadableContentView loadingContainer;

        public CountriesView(Context? context = null) : base(CurrentContext.SelfOrCurrent(context))
        {
            // The text "30" is only the initial content of the count label; once bound, each Count
            // value replaces it with that number's ToString, so 12 becomes "12".
            Items = new View[]
            {
                new HeaderBoxView(Context)
                {
                    Item = new HorizontalStackView
                    {
                        Spacing = 4.Dp(),
                        Items = new View[]
                        {
                            new LoadableContentView(Context, new FullScreenBlockLoadingView(Context)
                            {
                                Background = new ColorDrawable(Color.Transparent)
                            }, new AppCompatTextView(Context).Set("30").ApplyStyle(LabelStyle.CountryCount).As(out count)).As(out loadingContainer),
                            new AppCompatTextView(Context).ApplyStyle(HeaderStyle.Default.Title).As(out title),
                        }
                    }
                }.ApplyStyle(HeaderStyle.Default.Background),
                new WebControl(Context).As(out content)
            };
        }

        public BehaviorSet<CountriesViewModel, CountriesView> BehaviorFor(CountriesViewModel viewModel)
        {
            return new BehaviorSet<CountriesViewModel, CountriesView>(viewModel, this)
                .With(x =>
                {
                    // Count is projected to strings before binding because BindTitle works on an
                    // observable of strings; the inner subscriptions are applied to the outer set,
                    // so they are disposed along with it.
                    x.View.count.CustomBehavior(x.ViewModel).With(y => y.View.Behavior(y.ViewModel.Count.Select(i => i.ToString()), y.Subscriptions, new IBehavior<IObservable<string>, AppCompatTextView>[]
                    {
                        new BindTitle()
                    })).Apply(x.Subscriptions);
                    x.View.loadingContainer.BehaviorFor(x.ViewModel).Apply(x.Subscriptions);
                    x.View.title.CustomBehavior(x.ViewModel.Title).With<BindTitle>().Apply(x.Subscriptions);
                    // The web control gets four behaviors from the same view model, all registered
                    // in the shared subscription set, so disposing that set detaches these
                    // bindings together.
                    x.View.content.CustomBehavior(x.ViewModel)
                        .With<WebControl.LoadAndReload>()
                        .With<WebControl.WidthFromUI>()
                        .With<WebControl.ViewFromUrl>()
                        .With<HeightBasedOnData>()
                        .Apply(x.Subscriptions);
                });
        }

        public class HeightBasedOnData : IBehavior<IWithDataDrivenHeight, WebControl>
        {
            public void Apply(IWithDataDrivenHeight viewModel, WebControl view, CompositeDisposable subscriptions)
            {
                // DistinctUntilChanged skips repeated heights, so 200 followed by 200 sets layout
                // parameters only once; each new value is converted from dp with Dp(), and the
                // width follows the parent.
                viewModel.Height.Changed.DistinctUntilChanged()
                    .Subscribe(h => view.LayoutParameters = LinearLayoutParameters.Begin()
                        .WidthOfParent()
                        .Height(h.Dp()))
                    .InScopeOf(subscriptions);
            }
        }
    }
}
