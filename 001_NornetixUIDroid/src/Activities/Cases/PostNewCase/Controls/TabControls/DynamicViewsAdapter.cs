/*
 * A PagerAdapter over a reactive source. It builds each page view through the items factory, gives
 * it a fresh scope joined to the shared subscriptions, and caches it by position. Any change of
 * the source clears the cache and notifies the pager. Because GetItemPosition returns
 * PositionNone, the pager then drops every page and asks for all of them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// One page per item of the source, its view made when the pager first needs it and kept; the
    /// pages follow items added to or removed from the source.
    /// </summary>
    public class DynamicViewsAdapter<T> : PagerAdapter
    {
        private readonly IReactiveEnumerable<T> source;
        private readonly Func<T, CompositeDisposable, View> items;
        private readonly CompositeDisposable subscriptions;
        /// <summary>
        /// Keyed by position, not by item, so any change of the source must clear it, which the
        /// ObserveChanged handler does.
        /// </summary>
        private readonly Dictionary<int, View> pages = new();

        public DynamicViewsAdapter(IReactiveEnumerable<T> source, Func<T, CompositeDisposable, View> items, CompositeDisposable subscriptions)
        {
            this.source = source;
            this.items = items;
            this.subscriptions = subscriptions;
            source.ObserveChanged()
                .Subscribe(_ =>
                {
                    // The cleared pages' scopes stay in subscriptions until it is disposed.
                    pages.Clear();
                    NotifyDataSetChanged();
                })
                .InScopeOf(subscriptions);
        }

        /// <summary>
        /// Enumerates the source on every call.
        /// </summary>
        public override int Count => source.Count();

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public override int GetItemPosition(Java.Lang.Object @object) => PositionNone;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // ElementAt walks the source up to the position.
            if (!pages.TryGetValue(position, out var page))
                pages[position] = page = items(source.ElementAt(position), new CompositeDisposable().InScopeOf(subscriptions));
            // A cached page that is still attached is not added a second time.
            if (page.Parent == null)
                container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Only detaches the view; it stays cached and is reused if that position is shown
            // again.
            container.RemoveView((View)@object);
        }
    }
}
