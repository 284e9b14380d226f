/*
 * A vertical layout with a header frame above a ViewPager2. The pager's pages are fragments that
 * the tabs create through a FragmentStateAdapter owned by the host fragment. Setting Tabs takes a
 * snapshot of the list and installs a new adapter; IndexOf and the page callback use that same
 * snapshot. BehaviorFor binds a select field of localizable keys both ways: field values move the
 * pager to the tab with that key, and selected pages set the field to the data-source item with
 * the tab's key. Each side checks the other's current state, so the updates do not echo back and
 * forth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager2.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A fixed set of tabs whose pages are fragments of the host fragment: the Header view on top,
    /// then a pager of the pages (its id is the one given). Bound to a select field, the field's
    /// value picks the tab with that key, and a swipe to another page sets the field.
    /// </summary>
    public class GenericPredefinedTabsFragmentLayout<T> : LinearLayout
    {
        private readonly Fragment host;
        private readonly ViewPager2 pager;
        private readonly FrameLayout header;
        /// <summary>
        /// Empty until Tabs is set, so until then IndexOf returns -1 and field values move nothing.
        /// </summary>
        private IReadOnlyList<ITabWithFragment<T>> tabs = Array.Empty<ITabWithFragment<T>>();
        private DevicePoint horizontalMargin = 0.Dp();

        public GenericPredefinedTabsFragmentLayout(Fragment host)
            : this(View.GenerateViewId(), host)
        {
        }

        public GenericPredefinedTabsFragmentLayout(int id, Fragment host)
            : base(host.Context)
        {
            this.host = host;
            Orientation = Orientation.Vertical;

            header = new FrameLayout(Context);
            header.AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            pager = new ViewPager2(Context) { Id = id };
            // The pager takes the parent's height below the header.
            pager.AddInto(this, x => x.WidthOfParent().HeightOfParent());
        }

        public bool SwipeEnabled
        {
            get => pager.UserInputEnabled;
            set => pager.UserInputEnabled = value;
        }

        public DevicePoint HorizontalMargin
        {
            get => horizontalMargin;
            set
            {
                horizontalMargin = value;
                header.SetPadding(value.Px, header.PaddingTop, value.Px, header.PaddingBottom);
            }
        }

        public View Header
        {
            set
            {
                // Only one header view is kept; a new one replaces the old.
                header.RemoveAllViews();
                value.AddInto(header, x => x.WidthOfParent().HeightOfSelf());
            }
        }

        public IEnumerable<ITabWithFragment<T>> Tabs
        {
            set
            {
                // ToList copies the sequence, so later changes to the caller's collection do not
                // reach the tabs or the adapter.
                tabs = value.ToList();
                // A new adapter is made on every assignment; it is created with the host, so the
                // fragments belong to the host's child fragment manager.
                pager.Adapter = new PagesAdapter(host, tabs);
            }
        }

        public BehaviorSet<SelectFieldViewModel<Localizable<T>>, GenericPredefinedTabsFragmentLayout<T>> BehaviorFor(SelectFieldViewModel<Localizable<T>> viewModel) =>
            new BehaviorSet<SelectFieldViewModel<Localizable<T>>, GenericPredefinedTabsFragmentLayout<T>>(viewModel, this)
                .With((vm, v, s) =>
                {
                    vm.Value
                        .Where(x => x != null)
                        .Select(x => v.IndexOf(x.Value))
                        .Where(index => index >= 0)
                        .Subscribe(index =>
                        {
                            // No SetCurrentItem for the page already shown; together with the key
                            // check in the callback, this stops the loop from field to pager to
                            // field.
                            if (v.pager.CurrentItem != index)
                                v.pager.SetCurrentItem(index, true);
                        })
                        .InScopeOf(s);

                    var callback = new PageSelected(index =>
                    {
                        // Looks up the data-source item whose Value equals the tab's key; a tab
                        // with no such item leaves the field unchanged.
                        var key = v.tabs[index].Key;
                        var item = vm.DataSource?.Items.FirstOrDefault(x => EqualityComparer<T>.Default.Equals(x.Value, key));
                        // The field is set only when its key differs, so a page change that a
                        // field value caused does not set that same value again.
                        if (item != null && !EqualityComparer<T>.Default.Equals(vm.CurrentValue.Value, key))
                            vm.Set(item);
                    });
                    v.pager.RegisterOnPageChangeCallback(callback);
                    // The callback is unregistered when the behavior scope ends.
                    System.Reactive.Disposables.Disposable.Create(() => v.pager.UnregisterOnPageChangeCallback(callback)).InScopeOf(s);
                });

        private int IndexOf(T key)
        {
            for (var i = 0; i < tabs.Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(tabs[i].Key, key))
                    return i;
            }

            return -1;
        }

        private class PagesAdapter : FragmentStateAdapter
        {
            private readonly IReadOnlyList<ITabWithFragment<T>> tabs;

            public PagesAdapter(Fragment host, IReadOnlyList<ITabWithFragment<T>> tabs) : base(host)
            {
                this.tabs = tabs;
            }

            public override int ItemCount => tabs.Count;

            /// <summary>
            /// Asks the tab for a new fragment on every call; PagesAdapter itself stores no
            /// fragment.
            /// </summary>
            public override Fragment CreateFragment(int position) => tabs[position].CreateFragment();
        }

        private class PageSelected : ViewPager2.OnPageChangeCallback
        {
            private readonly Action<int> selected;

            public PageSelected(Action<int> selected)
            {
                this.selected = selected;
            }

            /// <summary>
            /// Forwards the selected position, which the bound callback uses as an index into tabs.
            /// </summary>
            public override void OnPageSelected(int position) => selected(position);
        }
    }
}
