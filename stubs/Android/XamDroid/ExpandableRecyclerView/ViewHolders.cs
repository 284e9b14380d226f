// Stand-in of XamDroid.ExpandableRecyclerView for this project: the view holders of parent items
// (which know if their parent is expanded, and toggle it when clicked) and of child items.
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace XamDroid.ExpandableRecyclerView
{
    public class ParentViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public ParentViewHolder(View itemView) : base(itemView)
        {
        }

        public bool Expanded { get; set; }

        /// <summary>A click on the parent row expands or collapses it.</summary>
        public virtual void OnClick(View v) => Expanded = !Expanded;
    }

    public class ChildViewHolder : RecyclerView.ViewHolder
    {
        public ChildViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
