// Stand-in of Android for this project: com.google.android.material.tabs.TabLayoutMediator; it
// keeps a TabLayout's tabs in step with a ViewPager2's pages, both ways.
using AndroidX.ViewPager2.Widget;

namespace Google.Android.Material.Tabs
{
    public sealed class TabLayoutMediator : Java.Lang.Object
    {
        readonly TabLayout tabLayout;
        readonly ViewPager2 viewPager;
        readonly ITabConfigurationStrategy strategy;
        Listener listener;
        Callback callback;

        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, ITabConfigurationStrategy tabConfigurationStrategy)
            : this(tabLayout, viewPager, true, tabConfigurationStrategy)
        {
        }

        /// <summary>
        /// autoRefresh is ignored, so the tabs are not rebuilt when the adapter's data changes as
        /// Material's mediator does.
        /// </summary>
        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, bool autoRefresh, ITabConfigurationStrategy tabConfigurationStrategy)
        {
            this.tabLayout = tabLayout;
            this.viewPager = viewPager;
            strategy = tabConfigurationStrategy;
        }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            if (IsAttached)
                throw new Java.Lang.IllegalStateException("TabLayoutMediator is already attached");
            IsAttached = true;
            tabLayout.RemoveAllTabs();
            // A pager with no adapter counts as zero pages, whereas Material's mediator throws
            // IllegalStateException.
            var count = viewPager.Adapter?.ItemCount ?? 0;
            for (var i = 0; i < count; i++)
            {
                var tab = tabLayout.NewTab();
                strategy.OnConfigureTab(tab, i);
                tabLayout.AddTab(tab, i == viewPager.CurrentItem);
            }
            tabLayout.AddOnTabSelectedListener(listener = new Listener(viewPager));
            viewPager.RegisterOnPageChangeCallback(callback = new Callback(tabLayout));
        }

        public void Detach()
        {
            if (!IsAttached)
                return;
            tabLayout.RemoveOnTabSelectedListener(listener);
            viewPager.UnregisterOnPageChangeCallback(callback);
            IsAttached = false;
        }

        public interface ITabConfigurationStrategy : global::Android.Runtime.IJavaObject
        {
            void OnConfigureTab(TabLayout.Tab tab, int position);
        }

        sealed class Listener : Java.Lang.Object, TabLayout.IOnTabSelectedListener
        {
            readonly ViewPager2 pager;

            public Listener(ViewPager2 pager) => this.pager = pager;

            public void OnTabSelected(TabLayout.Tab tab) => pager.SetCurrentItem(tab.Position, true);

            public void OnTabUnselected(TabLayout.Tab tab)
            {
            }

            public void OnTabReselected(TabLayout.Tab tab)
            {
            }
        }

        sealed class Callback : ViewPager2.OnPageChangeCallback
        {
            readonly TabLayout tabs;

            public Callback(TabLayout tabs) => this.tabs = tabs;

            /// <summary>
            /// Only page selection is handled, so the indicator does not follow a drag between
            /// pages as it does in Material.
            /// </summary>
            public override void OnPageSelected(int position)
            {
                var tab = tabs.GetTabAt(position);
                if (tab != null && !tab.IsSelected)
                    tabs.SelectTab(tab);
            }
        }
    }
}
