// Stand-in of XamDroid.ExpandableRecyclerView for this project: a parent item and its children.
namespace XamDroid.ExpandableRecyclerView
{
    public interface IParentObject
    {
        List<object> ChildObjectList { get; set; }
    }
}
