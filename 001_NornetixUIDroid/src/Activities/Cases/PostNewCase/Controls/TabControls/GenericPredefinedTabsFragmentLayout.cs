using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A fixed set of tabs whose contents are fragments of the host fragment, paged under a header.
    /// Bound to a select field of the tabs' keys, the field's value picks the page shown and a swipe
    /// to another page sets the field; a value with no tab of its own leaves the page as it is.
    /// </summary>
    public class GenericPredefinedTabsFragmentLayout<T> : LinearLayout,
        IBindable<GenericPredefinedTabsFragmentLayout<T>, SelectFieldViewModel<Localizable<T>>>
    {
        private readonly Fragment host;
        private readonly ContentSizedViewPager pager;
        private IReadOnlyList<ITabWithFragment<T>> tabs = Array.Empty<ITabWithFragment<T>>();
        private View header;
        private DevicePoint horizontalMargin = 0.Dp();

        public GenericPredefinedTabsFragmentLayout(Fragment host) : this(View.GenerateViewId(), host)
        {
        }

        /// <summary>
        /// The pager takes the id, so the tabs' fragments go into the container of that id.
        /// </summary>
        public GenericPredefinedTabsFragmentLayout(int id, Fragment host) : base(host.Context)
        {
            this.host = host;
            Orientation = Orientation.Vertical;

            pager = new ContentSizedViewPager(Context) { Id = id, SizeOfContent = false };
            AddView(pager, new LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));
        }

        /// <summary>
        /// Shown above the pages; setting it again replaces the one before.
        /// </summary>
        public View Header
        {
            get => header;
            set
            {
                if (header != null)
                {
                    RemoveView(header);
                }

                header = value;

                if (header != null)
                {
                    AddView(header, 0, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
                }
            }
        }

        public bool SwipeEnabled
        {
            get => pager.SwipeEnabled;
            set => pager.SwipeEnabled = value;
        }

        /// <summary>
        /// The pages' side margin.
        /// </summary>
        public DevicePoint HorizontalMargin
        {
            get => horizontalMargin;
            set
            {
                horizontalMargin = value;
                ((MarginLayoutParams)pager.LayoutParameters).SetMargins(value.Px, 0, value.Px, 0);
            }
        }

        public IEnumerable<ITabWithFragment<T>> Tabs
        {
            set
            {
                tabs = value.ToList();
                pager.Adapter = new TabsAdapter(host.ChildFragmentManager, tabs);
            }
        }

        public BehaviorSet<SelectFieldViewModel<Localizable<T>>, GenericPredefinedTabsFragmentLayout<T>> BehaviorFor(SelectFieldViewModel<Localizable<T>> viewModel)
        {
            return new BehaviorSet<SelectFieldViewModel<Localizable<T>>, GenericPredefinedTabsFragmentLayout<T>>(viewModel, this)
                .With((vm, v, s) =>
                {
                    vm.Value
                        .Where(x => x != null)
                        .Subscribe(x =>
                        {
                            var index = v.IndexOf(x.Value);
                            if (index >= 0 && v.pager.CurrentItem != index)
                            {
                                v.pager.SetCurrentItem(index, true);
                            }
                        })
                        .InScopeOf(s);

                    EventHandler<ViewPager.PageSelectedEventArgs> selected = (sender, e) =>
                    {
                        var key = v.tabs[e.Position].Key;
                        var item = vm.DataSource?.Items.FirstOrDefault(x => EqualityComparer<T>.Default.Equals(x.Value, key));
                        if (item != null)
                        {
                            vm.Set(item);
                        }
                    };
                    v.pager.PageSelected += selected;
                    Disposable.Create(() => v.pager.PageSelected -= selected).InScopeOf(s);
                });
        }

        private int IndexOf(T key)
        {
            for (var i = 0; i < tabs.Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(tabs[i].Key, key))
                {
                    return i;
                }
            }

            return -1;
        }

        private class TabsAdapter : FragmentPagerAdapter
        {
            private readonly IReadOnlyList<ITabWithFragment<T>> tabs;

            public TabsAdapter(FragmentManager fragmentManager, IReadOnlyList<ITabWithFragment<T>> tabs) : base(fragmentManager)
            {
                this.tabs = tabs;
            }

            public override int Count => tabs.Count;

            public override Fragment GetItem(int position) => tabs[position].Content();
        }
    }
}
