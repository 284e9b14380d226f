// Stand-in of XamDroid.ExpandableRecyclerView for this project: told when a parent item is expanded or collapsed.
namespace XamDroid.ExpandableRecyclerView
{
    public interface IExpandCollapseListener
    {
        void OnRecyclerViewItemExpanded(int position);

        void OnRecyclerViewItemCollapsed(int position);
    }
}
