/*
 * Builds a vertical tabs control in one pass when Tabs is assigned: a header made from the tabs'
 * title models, an optional 1 dp separator, then a pager whose pages are every tab's content, all
 * made up front. Header taps and pager page changes are wired both ways, and both report the index
 * through CurrentTab. Select and the two-way wiring rely on the pager that Build creates, so Tabs
 * must be set before Select is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A fixed set of tabs: a header of their titles (TabsHeaderView unless Header makes another),
    /// an optional separator, and a pager of their contents, built once Tabs is set. CurrentTab
    /// tells the tab shown; transition animates the change of tab.
    /// </summary>
    public class PredefinedTabsLayout : LinearLayout
    {
        private readonly CompositeDisposable subscriptions;
        private readonly bool transition;
        private ContentSizedViewPager pager;
        private bool swipeEnabled = true;

        /// <summary>
        /// Subscriptions are resolved through ReactiveContext; they scope the header-selection
        /// subscription Build makes and are handed to the default header.
        /// </summary>
        public PredefinedTabsLayout(int id, Context context = null, CompositeDisposable subscriptions = null, bool transition = true)
            : base(context.SelfOrCurrent())
        {
            Id = id;
            this.subscriptions = ReactiveContext.SelfOrFromContext(subscriptions);
            this.transition = transition;
            Orientation = Orientation.Vertical;
        }

        public BehaviorSubject<int> CurrentTab { get; } = new(0);

        public DevicePoint HorizontalMargin { get; set; } = 0.Dp();

        public ViewStyle SeparatorStyle { get; set; }

        /// <summary>
        /// The header's side margin; the same as the pager's unless a derived layout sets its own.
        /// </summary>
        protected virtual DevicePoint HeaderMargin => HorizontalMargin;

        public Func<Context, IEnumerable<FieldViewModel>, ITabsHeaderView> Header { get; set; }

        /// <summary>
        /// Kept in a field so a value set before Tabs is copied into the pager Build creates; later
        /// sets go straight to the pager.
        /// </summary>
        public bool SwipeEnabled
        {
            get => swipeEnabled;
            set
            {
                swipeEnabled = value;
                if (pager != null)
                    pager.SwipeEnabled = value;
            }
        }

        public IEnumerable<ITab> Tabs
        {
            set => Build(value.ToList());
        }

        /// <summary>
        /// Needs Tabs set first, since pager is null until Build runs.
        /// </summary>
        public void Select(int index) => pager.SetCurrentItem(index, transition);

        private void Build(IReadOnlyList<ITab> tabs)
        {
            // With no Header factory, TabsHeaderView is used; either way it gets one title model
            // per tab, in tab order, so header index i matches page i.
            var header = (Header ?? ((context, models) => new TabsHeaderView(context, models, subscriptions)))
                .Invoke(Context, tabs.Select(x => x.Title).ToList());
            header.Self.AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginHorizontal(HeaderMargin));

            if (SeparatorStyle != null)
            {
                new View(Context)
                    .ApplyStyle(SeparatorStyle)
                    .AddInto(this, x => x.WidthOfParent().Height(1.Dp()));
            }

            pager = new ContentSizedViewPager(Context)
            {
                SwipeEnabled = swipeEnabled,
                Adapter = new ViewsPagerAdapter(tabs.Select(x => x.Content(Context)).ToList())
            };
            pager.AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginHorizontal(HorizontalMargin));

            // The shown headers start at index 0, so subscribing here at once shows page 0 and
            // pushes 0 to CurrentTab. When a tap moves the pager, its PageSelected calls
            // header.SelectItem with the index the header already holds, which SelectItem ignores,
            // so the two handlers do not loop.
            header.IndexOfSelectedItem
                .DistinctUntilChanged()
                .Subscribe(index =>
                {
                    pager.SetCurrentItem(index, transition);
                    CurrentTab.OnNext(index);
                })
                .InScopeOf(subscriptions);

            // A swipe reaches the header this way; this handler is attached to the event directly,
            // not through subscriptions.
            pager.PageSelected += (s, e) =>
            {
                header.SelectItem(e.Position);
                CurrentTab.OnNext(e.Position);
            };
        }
    }
}
