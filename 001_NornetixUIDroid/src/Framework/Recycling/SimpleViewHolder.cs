/*
 * Wraps an item view with no binding logic; Create inflates a layout resource as the view.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class SimpleViewHolder : RecyclerView.ViewHolder
    {
        public SimpleViewHolder(View itemView) : base(itemView)
        {
        }

        public static SimpleViewHolder Create(ViewGroup parent, int layoutId) => 
            new (LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false));
    }
}
