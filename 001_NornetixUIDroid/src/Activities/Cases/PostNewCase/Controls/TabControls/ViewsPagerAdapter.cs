/*
 * A pager adapter over a fixed list of views the caller already built; each page is its own key
 * object.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// Pages that are ready-made views, one per tab.
    /// </summary>
    public class ViewsPagerAdapter : PagerAdapter
    {
        private readonly IReadOnlyList<View> pages;

        public ViewsPagerAdapter(IReadOnlyList<View> pages)
        {
            this.pages = pages;
        }

        public override int Count => pages.Count;

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var page = pages[position];
            // A page still attached is not added again, since Android rejects adding a view that
            // already has a parent.
            if (page.Parent == null)
                container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // The view stays in pages, so InstantiateItem can add it again later.
            container.RemoveView((View)@object);
        }
    }
}
