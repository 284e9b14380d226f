/*
 * A tab header of small oval views, one for each item in a reactive source. Dots are only ever
 * added: each change of the source adds dots until there are as many as there are items, then
 * repaints. The selected index lives in a BehaviorSubject that starts at 0 and is exposed as
 * IndexOfSelectedItem. The set seen records every index left behind, and Paint restyles all dots
 * from these two.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// One dot per page, in a row; the dot of the page shown is marked, those of pages already seen
    /// keep a fainter mark, and a tap on a dot picks its page.
    /// </summary>
    public class DotsHeaderView<T> : HorizontalStackView, ITabsHeaderView
    {
        private readonly DotsViewStyle style;
        private readonly List<View> dots = new();
        private readonly HashSet<int> seen = new();
        /// <summary>
        /// Starts at 0 and replays the current index to each new subscriber.
        /// </summary>
        private readonly BehaviorSubject<int> selected = new(0);

        public DotsHeaderView(Context context, IReactiveEnumerable<T> source, CompositeDisposable subscriptions, DotsViewStyle customStyle) : base(context)
        {
            style = customStyle ?? DotsViewStyle.Default;
            Spacing = 8.Dp();
            SetGravity(GravityFlags.Center);

            // The source is enumerated once here and counted again on each change.
            foreach (var _ in source)
                AddDot(subscriptions);
            source.ObserveChanged()
                .Subscribe(_ =>
                {
                    // Dots are never removed; the loop only adds dots up to the new count.
                    while (dots.Count < System.Linq.Enumerable.Count(source))
                        AddDot(subscriptions);
                    Paint();
                })
                .InScopeOf(subscriptions);
            Paint();
        }

        public View Self => this;

        public IObservable<int> IndexOfSelectedItem => selected;

        public void SelectItem(int index)
        {
            // The index being left is marked seen before the switch. For example, going from 0 to
            // 2 leaves seen = {0} and selected = 2. Selecting the current index again still marks
            // it seen but emits nothing.
            seen.Add(selected.Value);
            if (selected.Value != index)
                selected.OnNext(index);
            Paint();
        }

        private void AddDot(CompositeDisposable subscriptions)
        {
            // Captured at creation, so each dot's tap selects its own index.
            var index = dots.Count;
            var dot = new View(Context);
            dot.ObserveClick().Subscribe(_ => SelectItem(index)).InScopeOf(subscriptions);
            dots.Add(dot);
            InsertItem(dot, ChildCount);
            // Every dot after the first gets a left margin of Spacing, the 8 dp set in the
            // constructor.
            dot.LayoutParameters = (Android.Widget.LinearLayout.LayoutParams)LinearLayoutParameters.Begin().Width(8.Dp()).Height(8.Dp()).MarginLeft(index > 0 ? Spacing : 0.Dp());
            dot.MakeOval();
        }

        private void Paint()
        {
            for (var i = 0; i < dots.Count; i++)
            {
                // The current index wins over seen, so a revisited dot shows as selected.
                dots[i].ApplyStyle(i == selected.Value ? style.Item.NowSelected
                    : seen.Contains(i) ? style.Item.WasSelected
                    : style.Item.NeverSelected);
            }
        }
    }
}
