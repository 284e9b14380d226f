/*
 * Pages through an adapter that reports both a Count and a RealCount, so that the real pages
 * appear to repeat, and shows one dot per real page. Setting Adapter looks for the loop interface
 * and jumps to a start position near the middle. InitLoopIndicators builds the dots and subscribes
 * to page changes, and each selection moves the dark dot. Dots are only built when the loop
 * adapter is already set, so call it after assigning Adapter.
 */
using System;
using AndroidX.ViewPager.Widget;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Adapters;
using Android.Runtime;
using static Android.Views.View;

namespace Nornetix.UI.Droid.Controls
{
    [Obsolete]
    public class LoopViewPager : ViewPager
    {
        LinearLayout indicatorsParent;
        View activeIndicator;

        /// <summary>
        /// This is null when the adapter does not implement ILoopViewPagerAdapter. In that case no
        /// dots are built and no start jump happens.
        /// </summary>
        ILoopViewPagerAdapter loopAdapter;

        public LoopViewPager(Context context) : base(context)
        {
        }

        public LoopViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// If StartItem is set before the adapter, it is used as is. Otherwise it is computed once
        /// and kept, so a later adapter reuses it. ActiveItem is a real-page offset added to the
        /// computed start.
        /// </summary>
        public int? StartItem { get; set; }
        public int? ActiveItem { get; set; }

        public override PagerAdapter Adapter
        {
            get { return base.Adapter; }
            set
            {
                base.Adapter = value;
                // The cast reads the adapter back after the base assignment, so it sees what the
                // pager actually holds.
                loopAdapter = base.Adapter as ILoopViewPagerAdapter;

                AdapterAdded();
            }
        }

        public void InitLoopIndicators(LinearLayout parent)
        {
            indicatorsParent = parent;

            if (loopAdapter != null)
            {
                // One LayoutParams instance is shared by all dots, with a 5 dp margin on every
                // side.
                var param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                int margin = SizeConverter.DpToPx(5);
                param.SetMargins(margin, margin, margin, margin);

                // Old dots are cleared so that calling this again does not duplicate them.
                indicatorsParent.RemoveAllViews();

                for (int i = 0; i < loopAdapter.RealCount; i++)
                {
                    LinearLayout indicatorLayout = new LinearLayout(parent.Context);
                    indicatorLayout.LayoutParameters = param;
                    indicatorLayout.SetBackgroundResource(Resource.Drawable.shape_circle_white);
                    parent.AddView(indicatorLayout);
                }

                // The current page is highlighted right away, because PageSelected does not report
                // the position the pager already sits on.
                SetActiveIndicator(CurrentItem);
            }

            // Removing the handler before adding it keeps exactly one subscription across repeated
            // calls.
            PageSelected -= LoopFragmentPager_PageSelected;
            PageSelected += LoopFragmentPager_PageSelected;
        }

        void LoopFragmentPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            SetActiveIndicator(e.Position);
        }

        void SetActiveIndicator(int position)
        {
            if (loopAdapter != null && loopAdapter.RealCount > 0)
            {
                // Maps a looped position to its real page, e.g. position 1003 with RealCount 5
                // gives dot 3. A RealCount of zero leaves no dots to highlight.
                position %= loopAdapter.RealCount;

                // The previous dot goes back to white before the new one turns dark. GetChildAt
                // gives null for a position with no dot, which the null checks skip.
                activeIndicator?.SetBackgroundResource(Resource.Drawable.shape_circle_white);
                activeIndicator = indicatorsParent.GetChildAt(position);
                activeIndicator?.SetBackgroundResource(Resource.Drawable.shape_circle_gray_dark);
            }
        }

        void AdapterAdded()
        {
            if (loopAdapter != null)
            {
                if (StartItem == null)
                {
                    // For example, with Count 1000 and RealCount 3: 500 minus 500 % 3 gives 498,
                    // which aligns to real page 0. Adding ActiveItem 1 gives 499, and 499 % 3 is
                    // 1, so the start leaves room to swipe both ways.
                    StartItem = loopAdapter.Count / 2;
                    if (loopAdapter.RealCount > 0)
                        StartItem -= StartItem % loopAdapter.RealCount;
                    StartItem += ActiveItem ?? 0;
                }

                // Passing false jumps straight to the page without a smooth-scroll animation.
                SetCurrentItem(StartItem.Value, false);
            }
        }
    }
}
