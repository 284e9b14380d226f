/*
 * A compound view that inflates a layout with a title view and a stopwatch view, styles the
 * stopwatch label, and binds both to observable streams. Bind passes its subscriptions to the
 * shared SerialBinding field as one disposable group.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.SmartLearning;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using static Android.Content.Res.Resources;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    public class TitleView : ConstraintLayout
    {
        private NavigationBarTitleView titleView;
        private StopWatchView stopwatchView;
        private readonly SerialBinding binding = new SerialBinding();

        public TitleView(Context context) : base(context)
        {
            Initialize(context, null);
        }

        public TitleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        /// <summary>
        /// Both constructors call this, the first with null attributes. The child views are found
        /// only after the layout is inflated into this view.
        /// </summary>
        private void Initialize(Context context, IAttributeSet attrs)
        {
            Inflate(context, Resource.Layout.SmartLearning_ViewTitle, this);
            titleView = FindViewById<NavigationBarTitleView>(Resource.Id.viewtitle_name);
            stopwatchView = FindViewById<StopWatchView>(Resource.Id.viewtitle_timer);
            stopwatchView.Label.SetTextSize(ComplexUnitType.Dip, 14);
            stopwatchView.Label.SetTextColor(new Color(AndroidX.Core.Content.ContextCompat.GetColor(context, Resource.Color.colorAccent)));
        }

        public IDisposable Bind(IObservable<string> title, IObservable<StopWatch> stopwatch)
        {
            return binding.Set(() =>
            {
                // This holds the stopwatch bindings made through InScopeOf. It is part of
                // innerDisposable, so disposing the group disposes it too.
                var scope = new CompositeDisposable();
                var innerDisposable = new CompositeDisposable()
                {
                    scope,
                    title.Subscribe(newTitle =>
                    {
                        titleView.Title = newTitle;
                    }),
                    stopwatch.Subscribe(newStopwatch =>
                    {
                        // A null stopwatch hides the view as gone, so it takes no space, but Bind
                        // is still called with null.
                        stopwatchView.SetVisibleOrGone(newStopwatch != null);
                        stopwatchView.Bind(newStopwatch).InScopeOf(scope);
                    })
                };

                return innerDisposable;
            });
        }
    }
}
