/*
 * Turns TabLayout's selection listener into three settable delegates, one each for selected,
 * unselected and reselected. Each callback receives the affected tab and is skipped when its
 * delegate is unset, so a caller may set only the events it needs.
 */
using Google.Android.Material.Tabs;
using System;

namespace Nornetix.UI.Droid.Framework.Material
{
    public class TabSelectionListener : Java.Lang.Object, TabLayout.IOnTabSelectedListener
    {
        public Action<TabLayout.Tab> TabReselected { get; set; }

        public Action<TabLayout.Tab> TabSelected { get; set; }

        public Action<TabLayout.Tab> TabUnselected { get; set; }

        public void OnTabReselected(TabLayout.Tab tab)
        {
            TabReselected?.Invoke(tab);
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            TabSelected?.Invoke(tab);
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
            TabUnselected?.Invoke(tab);
        }
    }
}
