/*
 * Adds item-click events to a RecyclerView by hooking Click on each child as it attaches and
 * unhooking it on detach. One instance is stored in the RecyclerView's tag, so AddTo returns the
 * existing instance instead of stacking listeners, and RemoveFrom finds it again to undo
 * everything. Clicks are raised through ItemClick with the child's adapter position.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class ItemClickSupport : Java.Lang.Object
    {
        private readonly RecyclerView recyclerView;
        private readonly RecyclerView.IOnChildAttachStateChangeListener attachListener;

        private ItemClickSupport(RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;
            attachListener = new AttachListener(this);
            // The tag must be set before hooking children so that a second AddTo call finds this
            // instance.
            this.recyclerView.SetTag(Resource.Id.item_click_support, this);
            this.recyclerView.AddOnChildAttachStateChangeListener(attachListener);
            // The attach listener only reports children attached from now on, so children already
            // on screen are hooked by hand.
            for (var i = 0; i < this.recyclerView.ChildCount; i++)
            {
                attachListener.OnChildViewAttachedToWindow(this.recyclerView.GetChildAt(i));
            }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public static ItemClickSupport AddTo(RecyclerView recyclerView) => 
            recyclerView.GetTag(Resource.Id.item_click_support) is ItemClickSupport itemClickSupport ?
                itemClickSupport :
                new ItemClickSupport(recyclerView);

        public static ItemClickSupport RemoveFrom(RecyclerView recyclerView)
        {
            var itemClickSupport = recyclerView.GetTag(Resource.Id.item_click_support) as ItemClickSupport;
            itemClickSupport?.Detach(recyclerView);
            return itemClickSupport;
        }

        /// <summary>
        /// The listener is removed first so that no new child gets hooked while existing ones are
        /// unhooked; clearing the tag lets a later AddTo create a fresh instance.
        /// </summary>
        private void Detach(RecyclerView recyclerView)
        {
            recyclerView.RemoveOnChildAttachStateChangeListener(attachListener);
            for (var i = 0; i < recyclerView.ChildCount; i++)
            {
                attachListener.OnChildViewDetachedFromWindow(recyclerView.GetChildAt(i));
            }
            recyclerView.SetTag(Resource.Id.item_click_support, null);
        }

        private class AttachListener : Java.Lang.Object, RecyclerView.IOnChildAttachStateChangeListener
        {
            private readonly ItemClickSupport support;

            public AttachListener(ItemClickSupport support) => this.support = support;

            public void OnChildViewAttachedToWindow(View view)
            {
                view.Click += OnViewClick;
            }

            public void OnChildViewDetachedFromWindow(View view)
            {
                view.Click -= OnViewClick;
            }

            /// <summary>
            /// Sender is the child view itself, so its holder can be looked up directly.
            /// BindingAdapterPosition can be -1 (NoPosition) when the holder has no current
            /// binding, for example during a pending adapter update, and that value is passed
            /// through unchanged.
            /// </summary>
            private void OnViewClick(object sender, EventArgs args)
            {
                var view = (View) sender;
                var holder = support.recyclerView.GetChildViewHolder(view);
                support.ItemClick?.Invoke(support.recyclerView, new ItemClickEventArgs(support.recyclerView, holder.BindingAdapterPosition, view));
            }
        }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(RecyclerView recyclerView, int position, View view)
        {
            RecyclerView = recyclerView;
            Position = position;
            View = view;
        }

        public RecyclerView RecyclerView { get; init; }
        public int Position { get; init; }
        public View View { get; init; }
    }
}
