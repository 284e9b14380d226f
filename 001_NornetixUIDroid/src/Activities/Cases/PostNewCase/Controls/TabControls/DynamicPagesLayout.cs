/*
 * A frame that shows one page at a time: the page for the select field's current value. Setting
 * Source or Items calls TryToBind, which binds only once both are set and replaces any earlier
 * binding through the SerialDisposable. Pages are cached per item, each with its own scope joined
 * to the layout's subscriptions. When a loadable data source stops being busy, the whole cache is
 * dropped, and pages are built again on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// One page per item of a select field's data source, showing the page of the field's current
    /// value; a page is made by Items when its item is first shown, with a scope of its own. When
    /// the data source (loadable) has loaded and the value is none of its items, the field goes
    /// back to its default item. Several layouts over one field stay in step.
    /// </summary>
    public class DynamicPagesLayout<T> : FrameLayout
    {
        private readonly CompositeDisposable subscriptions;
        /// <summary>
        /// The cache relies on T's equality and hash. A null item is never stored, because Show
        /// returns on null before it reaches the cache.
        /// </summary>
        private readonly Dictionary<T, (View Page, CompositeDisposable Scope)> pages = new();
        /// <summary>
        /// Holds the current binding's scope. Assigning a new one disposes the old, so rebinding
        /// never leaves two Value subscriptions.
        /// </summary>
        private readonly SerialDisposable binding = new();
        private SelectFieldViewModel<T>? source;
        private Func<T, CompositeDisposable, View>? items;
        private DevicePoint horizontalMargin = 0.Dp();

        public DynamicPagesLayout(Context context, CompositeDisposable subscriptions)
            : base(context)
        {
            this.subscriptions = subscriptions;
            // The binding scope ends with the layout's subscriptions.
            binding.InScopeOf(subscriptions);
        }

        public DevicePoint HorizontalMargin
        {
            get => horizontalMargin;
            set
            {
                horizontalMargin = value;
                // The margin becomes left and right padding of the frame; top and bottom padding
                // are kept.
                SetPadding(value.Px, PaddingTop, value.Px, PaddingBottom);
            }
        }

        public SelectFieldViewModel<T>? Source
        {
            get => source;
            set
            {
                source = value;
                TryToBind();
            }
        }

        public Func<T, CompositeDisposable, View>? Items
        {
            get => items;
            set
            {
                items = value;
                TryToBind();
            }
        }

        private void TryToBind()
        {
            if (source == null || items == null)
                return;

            // Captured locally so the lambdas keep using this field, even if Source is set again.
            var field = source;
            var scope = new CompositeDisposable();
            binding.Disposable = scope;

            field.Value
                .Subscribe(Show)
                .InScopeOf(scope);

            if (field.DataSource is ILoadable loadable)
            {
                // Each time loading ends, every page is disposed and removed, so no page built for
                // the old items stays.
                loadable.IsBusy
                    .Where(busy => !busy)
                    .Subscribe(_ =>
                    {
                        foreach (var page in pages.Values)
                            page.Scope.Dispose();
                        pages.Clear();
                        RemoveAllViews();

                        var current = field.CurrentValue;
                        // A value that is null or missing from the loaded items resets the field;
                        // otherwise its page is rebuilt at once.
                        if (current == null || !field.DataSource.Items.Contains(current))
                            field.ResetToDefault();
                        else
                            Show(current);
                    })
                    .InScopeOf(scope);
            }
        }

        private void Show(T item)
        {
            // The frame is always emptied first, so a value with no page shows nothing: null, an
            // item not in the data source, or any value before Items is set.
            RemoveAllViews();
            if (item == null || items == null || source?.DataSource == null || !source.DataSource.Items.Contains(item))
                return;

            if (!pages.TryGetValue(item, out var page))
            {
                var pageScope = new CompositeDisposable();
                // Page scopes also join the layout's subscriptions, so they end with the layout
                // and not only on reload.
                pageScope.InScopeOf(subscriptions);
                page = (items(item, pageScope), pageScope);
                pages[item] = page;
            }

            (page.Page.Parent as ViewGroup)?.RemoveView(page.Page);
            // A view can have only one parent, so the cached page is first detached from any
            // earlier parent, then added here at full width and its own height.
            page.Page.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
        }
    }
}
