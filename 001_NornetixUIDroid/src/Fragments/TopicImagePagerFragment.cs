/*
 * Shows media items full screen in a ViewPager, one page each through ImagePagerAdapter, opening
 * at the given index, with a close button above the pager. The items and start index come only
 * through the constructor and are read when the view is built. The close button only calls OnClose
 * with this fragment; the fragment removes nothing itself, so whoever sets OnClose does the
 * closing.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters;

namespace Nornetix.UI.Droid.Fragments
{
    /// <summary>
    /// Pages through media items full screen, one image page each, from the current one, with a close button over them.
    /// The close button asks OnClose, which tells whether the closing was handled.
    /// </summary>
    public class TopicImagePagerFragment : AndroidX.Fragment.App.Fragment
    {
        private readonly IEnumerable<MediaItem> items;
        private readonly int current;

        /// <summary>
        /// With this constructor items stay null and current stays 0, so the pager shows an empty
        /// list.
        /// </summary>
        public TopicImagePagerFragment()
        {
        }

        public TopicImagePagerFragment(IEnumerable<MediaItem> items, int current = 0)
        {
            this.items = items;
            this.current = current;
        }

        public Func<TopicImagePagerFragment, bool> OnClose { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new FrameLayout(Context);

            // The pager is built in code and has no id from a layout, so one is generated for it.
            var pager = new ViewPager(Context) { Id = View.GenerateViewId() };
            pager.Adapter = new ImagePagerAdapter(ChildFragmentManager, items ?? Array.Empty<MediaItem>());
            pager.CurrentItem = current;
            root.AddView(pager, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            var close = new ImageButton(Context);
            close.SetImageResource(Resource.Drawable.close);
            close.Click += (sender, args) => OnClose?.Invoke(this);
            // Added after the pager, the button is drawn above it, in the top right corner.
            root.AddView(close, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Top | GravityFlags.Right));

            return root;
        }
    }
}
