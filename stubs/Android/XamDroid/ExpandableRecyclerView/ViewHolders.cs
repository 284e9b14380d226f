// Stand-in of XamDroid.ExpandableRecyclerView for this project: the view holders of parent items
// (which know if their parent is expanded) and of child items.
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace XamDroid.ExpandableRecyclerView
{
    public class ParentViewHolder : RecyclerView.ViewHolder
    {
        public ParentViewHolder(View itemView) : base(itemView)
        {
        }

        public bool Expanded { get; set; }
    }

    public class ChildViewHolder : RecyclerView.ViewHolder
    {
        public ChildViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
