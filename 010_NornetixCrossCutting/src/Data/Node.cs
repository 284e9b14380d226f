/*
 * A tree node that links to its parent, siblings and children and records whether it is expanded.
 * Its visible descendants are those reached through expanded nodes. The visible descendant count
 * is cached on each node, and changing Expanded calls Invalidate on the parent, which clears
 * caches up the whole parent chain. Descendants and EnumerateDescendants instead walk every child
 * whatever its expansion.
 */
namespace Nornetix.CrossCutting.Data;

public class Node
{
    private bool _expanded;
    private int? _descendantsCount;

    public Node()

    {
        Children = new ChildrenCollection(this);
    }

    public int Index { get; set; }
    public Node? Parent { get; set; }

    public Node? NextSibling { get; set; }
    public Node? PrevSibling { get; set; }
    public bool IsFirstChild => PrevSibling is null;
    public bool IsLastChild => NextSibling is null;

    public ChildrenCollection Children { get; }

    public int Level => Parent == null ? 0 : Parent.Level + 1;

    public bool Expanded
    {
        get => _expanded;

        set
        {
            if (_expanded != value)
            {
                _expanded = value;
                Parent?.Invalidate();
            }
        }
    }

    public object? Data { get; set; }
    public int NodeType { get; set; }

    public T? GetData<T>() => (T?) Data;

    /// <summary>
    /// Pre-order walk that stops below any collapsed node. A collapsed child is still yielded, but
    /// its own children are not.
    /// </summary>
    public virtual IEnumerable<Node> GetDescendants()
    {
        if (!Expanded)
        {
            yield break;
        }

        foreach (var child in Children)
        {
            yield return child;
            foreach (var c in child.GetDescendants())
            {
                yield return c;
            }
        }
    }

    public virtual Node GetDescendant(int index)
        => GetDescendants().ElementAt(index);

    public virtual int GetDescendantsCount()
    {
        if (!Expanded)
        {
            return 0;
        }

        if (Children.Count == 0)
        {
            return 0;
        }

        // Example: an expanded node has two children, the first expanded with three leaves and the
        // second collapsed. That gives 2 + 3 + 0 = 5, which is kept until Invalidate clears it.
        return _descendantsCount ??=
            Children.Count + Children.Sum(x => x.GetDescendantsCount());
    }

    /// <summary>
    /// A child rejected by the filter is skipped together with its whole subtree.
    /// </summary>
    public virtual IEnumerable<Node> EnumerateDescendants(Func<Node, bool>? filter = null)
    {
        var nodes = filter == null
            ? Children
            : Children.Where(filter);

        foreach (var child in nodes)
        {
            yield return child;
            foreach (var c in child.EnumerateDescendants(filter))
            {
                yield return c;
            }
        }
    }

    public virtual void Invalidate()
    {
        _descendantsCount = null;
        Parent?.Invalidate();
    }

    /// <summary>
    /// Indexes are prepended while climbing, so the result runs from the root's Index down to this
    /// node's.
    /// </summary>
    public NodePath GetPath()
    {
        var indexes = new List<int>();
            
        var node = this;
        while (node != null)
        {
            indexes.Insert(0, node.Index);
            node = node.Parent;
        }
            
        return NodePath.Create(indexes.ToArray());
    }

    public IEnumerable<Node> Parents()
    {
        if (Parent == null)
        {
            yield break;
        }

        yield return Parent;

        foreach (var c in Parent.Parents())
        {
            yield return c;
        }
    }

    public IEnumerable<Node> Descendants()
    {
        foreach (var child in Children)
        {
            yield return child;
            foreach (var c in child.Descendants())
            {
                yield return c;
            }
        }
    }
}
