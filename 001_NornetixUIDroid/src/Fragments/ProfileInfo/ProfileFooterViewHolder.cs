/*
 * Holds the profile footer row and provides a tree-adapter decoration that turns taps on that row
 * into a callback. CanAttachTo accepts only footer holders, which lets AttachTo cast without
 * checking. AttachTo adds a click handler to the row's root view. At tap time the handler looks up
 * the tree node at the holder's current adapter position and passes that node to the callback.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Framework.Recycling;
using System;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfileFooterViewHolder : RecyclerView.ViewHolder
    {
        public TextView GoToComments { get; }

        public ProfileFooterViewHolder(View itemView) : base(itemView)
        {
            this.GoToComments = itemView.FindViewById<TextView>(Resource.Id.tvGoToComments);

        }

        public static ProfileFooterViewHolder Create(ViewGroup parent)
        {
            return new ProfileFooterViewHolder(
                LayoutInflater.From(parent.Context).Inflate(Resource.Layout.profile_footer_holder, parent, false));
        }

        public static ITreeNodeViewHolderDecoration CreateClickInteraction(Action<Node> callback)
        {
            return new ClickDecoration(callback);
        }

        class ClickDecoration : ITreeNodeViewHolderDecoration
        {
            private readonly Action<Node> _callback;

            public ClickDecoration(Action<Node> callback)
            {
                _callback = callback;
            }

            public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                return holder is ProfileFooterViewHolder;
            }

            public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                var itemHolder = (ProfileFooterViewHolder)holder;

                itemHolder.ItemView.Click += (sender, args) =>
                {
                    // The position is read when the row is tapped, not when the handler is
                    // attached, because a recycled holder may now sit at a different row.
                    Node node = adapter.Tree.GetNode(itemHolder.AdapterPosition);

                    // With a null callback, taps do nothing.
                    _callback?.Invoke(node);
                };
            }
        }
    }
}
