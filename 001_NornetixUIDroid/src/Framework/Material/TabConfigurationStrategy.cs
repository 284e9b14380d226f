/*
 * Lets a delegate configure each tab that TabLayoutMediator asks for. OnConfigureTab forwards the
 * tab and its position, and does nothing when the callback is null.
 */
using Google.Android.Material.Tabs;
using System;

namespace Nornetix.UI.Droid.Framework.Material
{
    public class TabConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
    {
        private readonly Action<TabLayout.Tab, int> callback;

        public TabConfigurationStrategy(Action<TabLayout.Tab, int> callback)
        {
            this.callback = callback;
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            callback?.Invoke(tab, position);
        }
    }
}
