/*
 * Holds a blank, unsized View as a placeholder row, useful when an item should take no visible
 * content.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class EmptyViewHolder : RecyclerView.ViewHolder
    {
        private EmptyViewHolder(View itemView) : base(itemView)
        {
        }

        public static EmptyViewHolder Create(ViewGroup parent) => new(new View(parent.Context));
    }
}
