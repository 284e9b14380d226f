/*
 * Collects pending expand and collapse requests by path for Tree.Update. Each request removes the
 * path from the other set, so the last call for a path wins, and both getters return fresh copies.
 */
namespace Nornetix.CrossCutting.Data;

public class TreeBatchOperation
{
    private readonly HashSet<NodePath> _collapsed = [];
    private readonly HashSet<NodePath> _expanded = [];

    public IList<NodePath> Collapsed => _collapsed.ToList();
    public IList<NodePath> Expanded => _expanded.ToList();

    public void Expand(NodePath nodePath)
    {
        _collapsed.Remove(nodePath);
        _expanded.Add(nodePath);
    }

    public void Collapse(NodePath nodePath)
    {
        _expanded.Remove(nodePath);
        _collapsed.Add(nodePath);
    }

    public void Toggle(NodePath nodePath, bool expanded)
    {
        if (expanded)
        {
            Expand(nodePath);
        }
        else
        {
            Collapse(nodePath);
        }
    }
}
