/*
 * Presents one fixed view as an adapter of zero or one item, depending on whether View is set.
 * Assigning View picks the matching insert, change or remove notification, and the same view
 * instance becomes the item view of the created holder.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class SimpleViewAdapter : RecyclerView.Adapter
    {
        private readonly int viewType;

        private View view;
        
        public SimpleViewAdapter(int viewType) => this.viewType = viewType;

        public SimpleViewAdapter(int viewType, View view) : this(viewType) => this.view = view;

        public View View
        {
            get => view;
            // Assigning the same instance again is ignored, so no redundant notification is sent.
            set
            {
                if (view == value)
                    return;
                if (value == null)
                {
                    view = value;
                    // The count has already dropped to 0, which matches the removal of the single
                    // item.
                    NotifyItemRemoved(0);
                }
                else
                {
                    // if old view is not null => notifyItemChanged()
                    // otherwise, it means the adapter was empty => notifyItemInserted()
                    if (view != null)
                    {
                        view = value;
                        NotifyItemChanged(0);
                    }
                    else
                    {
                        view = value;
                        NotifyItemInserted(0);
                    }
                    
                }
            }
        }
        
        public override int ItemCount => view != null ? 1 : 0;

        /// <summary>
        /// Every position reports the type given to the constructor; an adapter of at most one item
        /// needs no other type.
        /// </summary>
        public override int GetItemViewType(int position) => viewType;

        /// <summary>
        /// Nothing to bind, because the holder shows the stored view as is.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) { }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The view is forced to fill the width and wrap its height, replacing any layout
            // params it had.
            view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            return new SimpleViewHolder(view);
        }
    }
}
