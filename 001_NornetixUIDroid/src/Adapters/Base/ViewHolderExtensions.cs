using System;
using Android.Views;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ViewHolderExtensions
    {
        /// <summary>
        /// Binds a list row to its item: the row's view holder is kept in its Tag, made and
        /// initialized (then handed to initHolder) the first time, and updated on every call.
        /// </summary>
        public static TViewHolder ResetViewUI<TViewHolder, TItem>(this View view, TItem item, Action<TViewHolder> initHolder = null)
            where TViewHolder : Java.Lang.Object, IViewHolder<TItem>, new()
        {
            if (view.Tag is not TViewHolder holder)
            {
                holder = new TViewHolder();
                holder.Initialize(view);
                initHolder?.Invoke(holder);
                view.Tag = holder;
            }

            holder.UpdateData(item);
            return holder;
        }
    }
}
