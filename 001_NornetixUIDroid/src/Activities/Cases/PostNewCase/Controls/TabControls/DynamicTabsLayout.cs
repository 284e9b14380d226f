/*
 * Shows a vertical layout with a tab header above a swipeable pager whose pages are built from a
 * reactive source. Once both Source and Items are set, a single bind adds the header, an optional
 * separator line and the pager, then keeps header and pager selection in step in both directions.
 * Each selection change is published through CurrentTab, and pager moves also fetch the current
 * and next elements. Every subscription is added to the CompositeDisposable that the owner passes
 * in, which is also shared with the default header and the adapter.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    public class DynamicTabsLayout<T> : LinearLayout
    {
        /// <summary>
        /// Owned by the caller, and every subscription made in Bind goes into it, so disposing it
        /// ends all the bindings.
        /// </summary>
        private readonly CompositeDisposable subscriptions;
        /// <summary>
        /// When true, the pager sizes itself to its content and gets no fixed height in its layout
        /// parameters.
        /// </summary>
        private readonly bool sizeOfContent;
        private ContentSizedViewPager pager;
        private IReactiveEnumerable<T> source;
        private Func<T, CompositeDisposable, View> items;
        /// <summary>
        /// Set after the first bind, so later changes to Source or Items are stored but never
        /// rebuild the views.
        /// </summary>
        private bool isBound;

        public DynamicTabsLayout(
            Context context,
            CompositeDisposable subscriptions,
            bool sizeOfContent = true)
            : base(context)
        {
            this.subscriptions = subscriptions;
            this.sizeOfContent = sizeOfContent;
            this.Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Holds 0 until a selection arrives, then the latest index from the header or the pager;
        /// new subscribers get the current value at once.
        /// </summary>
        public BehaviorSubject<int> CurrentTab { get; } = new BehaviorSubject<int>(0);

        public bool SelectFirstItemByDefault { get; set; } = true;

        public DevicePoint HorizontalMargin { get; set; } = 0.Dp();

        public ViewStyle SeparatorStyle { get; set; }

        public ITabsHeaderView Header { get; set; }

        [CanBeNull]
        public IReactiveEnumerable<T> Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;
                // Binding waits until both Source and Items are non-null, so they may be assigned
                // in either order.
                this.TryToBind();
            }
        }

        [CanBeNull]
        public Func<T, CompositeDisposable, View> Items
        {
            get
            {
                return this.items;
            }

            set
            {
                this.items = value;
                this.TryToBind();
            }
        }

        /// <summary>
        /// Runs Bind at most once. For example, setting Source while Items is null does nothing,
        /// and setting Items afterwards binds.
        /// </summary>
        private void TryToBind()
        {
            if (this.isBound)
            {
                return;
            }

            if (this.source != null && this.items != null)
            {
                this.Bind();
                this.isBound = true;
            }
        }

        private void Bind()
        {
            // With no header supplied, a dots header with a fixed 56dp height is created and its
            // first item is selected. A supplied header keeps its own height, but it must be
            // assigned before binding completes to be used.
            if (this.Header == null)
            {
                this.Header = new DotsHeaderView<T>(this.Context, this.source, this.subscriptions, null);

                this.Header.Self.AddInto(this,
                    x => x
                        .WidthOfParent()
                        .Height(56.Dp())
                        .MarginHorizontal(this.HorizontalMargin));

                this.Header.SelectItem(0);
            }
            else
            {
                this.Header.Self.AddInto(this,
                    x => x
                        .WidthOfParent()
                        .HeightOfSelf()
                        .MarginHorizontal(this.HorizontalMargin));
            }

            if (this.SeparatorStyle != null)
            {
                new View(this.Context)
                    .Make(x => x.ApplyStyle(ViewStyle.Separator))
                    .AddInto(this,
                        x => x
                            .WidthOfParent()
                            .Height(1.Dp()));
            }

            this.pager = new ContentSizedViewPager(this.Context);
            this.pager.SizeOfContent = this.sizeOfContent;
            this.pager.Adapter = new DynamicViewsAdapter<T>(this.source, this.items, this.subscriptions);

            this.pager.AddInto(this, x => x.WidthOfParent().Height(!this.sizeOfContent).MarginHorizontal(this.HorizontalMargin));

            // The first header index is applied on the main thread after a 300 ms delay. Later
            // indices, taken by Skip(1), are applied at once, so together the two subscriptions
            // handle every header selection.
            this.Header.IndexOfSelectedItem
                .Take(1)
                .Delay(300.Milliseconds())
                .OnMainThread()
                .DistinctUntilChanged()
                .Subscribe(index =>
                {
                    this.pager.SetCurrentItem(index, true);
                    this.CurrentTab.OnNext(index);
                })
                .InScopeOf(this.subscriptions);

            this.Header.IndexOfSelectedItem
                .Skip(1)
                .DistinctUntilChanged()
                .Subscribe(index =>
                {
                    this.pager.SetCurrentItem(index, true);
                    this.CurrentTab.OnNext(index);
                })
                .InScopeOf(this.subscriptions);

            // A page change selects the matching header item and fetches that page's element and
            // the next one. For example, landing on page 2 fetches elements 2 and 3.
            this.pager.ObserveCurrentPage()
                .Select(x => x.EventArgs.Position)
                .Subscribe(index =>
                {
                    this.Header.SelectItem(index);
                    this.TryToFetchElementAt(index);
                    this.TryToFetchElementAt(index + 1);
                    this.CurrentTab.OnNext(index);
                })
                .InScopeOf(this.subscriptions);

            // Shows the first page without animation.
            if (this.SelectFirstItemByDefault)
            {
                this.pager.SetCurrentItem(0, false);
            }
        }

        /// <summary>
        /// Works only after binding, because the pager is created in Bind.
        /// </summary>
        public void Select(int newIndex)
        {
            this.pager.SetCurrentItem(newIndex, true);
        }

        private void TryToFetchElementAt(int index)
        {
            // Only elements implementing IFetcheable are fetched. Out-of-range indices give the
            // default value and are skipped.
            if (this.source.ElementAtOrDefault(index) is IFetcheable fetchable)
            {
                fetchable.Fetch();
            }
        }
    }
}
