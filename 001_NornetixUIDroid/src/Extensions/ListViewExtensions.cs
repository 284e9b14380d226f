/*
 * Re-adds a header to a list, removing it first whenever the list already has any header, and then
 * runs the caller's adapter changes.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ListViewExtensions
    {
        public static void ReuseTabsListHeader(this ListView list, View headerListView, Action adapterChangesAction)
        {
            if (list.HeaderViewsCount > 0) list.RemoveHeaderView(headerListView);

            list.AddHeaderView(headerListView);

            adapterChangesAction();
        }
    }
}
