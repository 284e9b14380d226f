using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Sponsors
{
    /// <summary>
    /// Helpers of the sponsor screen's tabs: the list put in a frame, row taps reported with the
    /// row's position, and the loading of a listing's first page.
    /// </summary>
    public static class TabViewExtensions
    {
        /// <summary>
        /// A frame filled by the view, for a tab's root.
        /// </summary>
        public static FrameLayout MakeFrame(this View view)
        {
            var frame = new FrameLayout(view.Context);
            frame.AddView(view, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            return frame;
        }

        /// <summary>
        /// Calls back on a tap of the row with its adapter position, read at tap time; taps while
        /// the row has no position (being removed) are ignored.
        /// </summary>
        public static T OnClick<T>(this T holder, Action<View, int> onClick) where T : RecyclerView.ViewHolder
        {
            holder.ItemView.Click += (sender, args) =>
            {
                var position = holder.BindingAdapterPosition;
                if (position != RecyclerView.NoPosition)
                    onClick(holder.ItemView, position);
            };
            return holder;
        }

        /// <summary>
        /// Covers the view with the listing's loading state while it has no items (its first
        /// page); once items are there, later pages load without covering them.
        /// </summary>
        public static void ShowMainLoadingOf(this View view, IInfiniteCollectionEx collection)
        {
            if (collection.Count == 0)
            {
                view.ShowStateOf(collection.LoadMore);
            }
            else if (view is ViewGroup group && group.FindViewById(Resource.Id.state_overlay) is { } overlay)
            {
                group.RemoveView(overlay);
            }
        }
    }
}
