/*
 * A root node that is always expanded and presents its visible descendants as a flat list of rows,
 * where a node's plain index is its row position. The row list and a per-node index map are built
 * lazily. Invalidate discards both, and any Expanded change below reaches Invalidate through the
 * parent chain. Expand, Collapse, Remove and Replace return the row indexes that appear or
 * disappear. Remove(NodePath) and Insert(NodePath) only report one row and leave the structure
 * unchanged.
 */
using Nornetix.CrossCutting.Exceptions;

namespace Nornetix.CrossCutting.Data;

public class Tree : Node
{
    /// <summary>
    /// Plain index returned for a node that has a collapsed ancestor; -2 marks a null node.
    /// </summary>
    public const int NonVisible = -3;

    private bool _valid;
    private readonly List<Node> _nodes = new();
    private readonly Dictionary<Node, int> _nodeIndexMap = new();

    public Tree()
    {
        Expanded = true; // tree always expanded
    }
        
    public override IEnumerable<Node> GetDescendants()
        => Nodes;

    public override Node GetDescendant(int index)
        => Nodes[index];

    public override void Invalidate()
    {
        base.Invalidate();
        _valid = false;
        _nodeIndexMap.Clear();
    }

    public TreeOperationResult Expand(int index)
    {
        var node = GetDescendant(index);
        return Expand(node);
    }

    public TreeOperationResult Expand(NodePath nodePath)
    {
        var node = GetNode(nodePath);
        return Expand(node);
    }

    public TreeOperationResult Remove(NodePath nodePath)
    {
        var index = GetPlainIndex(nodePath);
        return new TreeOperationResult
        {
            Removed = Enumerable.Range(index, 1).ToArray()
        };
    }

    public TreeOperationResult Insert(NodePath nodePath)
    {
        var index = GetPlainIndex(nodePath);
        return new TreeOperationResult
        {
            Inserted = Enumerable.Range(index, 1).ToArray()
        };
    }

    public TreeOperationResult Collapse(int index)
    {
        var node = GetDescendant(index);
        return Collapse(node);
    }

    public TreeOperationResult Collapse(NodePath nodePath)
    {
        var node = GetNode(nodePath);
        return Collapse(node);
    }

    public TreeOperationResult Toggle(NodePath nodePath)
    {
        var node = GetNode(nodePath);

        if (!node.Expanded)
        {
            return Expand(nodePath);
        }

        return Collapse(nodePath);
    }

    public TreeOperationResult Toggle(Node node)
    {
        if (!node.Expanded)
        {
            return Expand(node);
        }

        return Collapse(node);
    }

    /// <summary>
    /// Both index ranges are computed before the child list changes. The removed rows therefore
    /// describe the old node, and the inserted rows start at the same index. Rows are reported only
    /// when the node is visible (index &gt;= 0).
    /// </summary>
    public TreeOperationResult Replace(Node node, Node replacement)
    {
        var index = GetPlainIndex(node);

        var parent = node.Parent!;
        var directParentIndex = node.Index;

        List<int> removed = [];
        if (index >= 0)
        {
            removed.Add(index);
            removed.AddRange(Enumerable.Range(index + 1, node.GetDescendantsCount()));
        }

        parent.Children.RemoveAt(directParentIndex);

        List<int> inserted = [];
        if (index >= 0)
        {
            inserted.Add(index);
            inserted.AddRange(Enumerable.Range(index + 1, replacement.GetDescendantsCount()));
        }

        parent.Children.InsertNode(directParentIndex, replacement);

        return new TreeOperationResult
        {
            Removed = removed.ToArray(),
            Inserted = inserted.ToArray(),
        };
    }

    public TreeOperationResult Remove(Node node)
    {
        var index = GetPlainIndex(node);

        var parent = node.Parent!;

        List<int> removed = [];
        if (index >= 0)
        {
            removed.Add(index);
            removed.AddRange(Enumerable.Range(index + 1, node.GetDescendantsCount()));
        }

        parent.Children.RemoveNode(node);

        return new TreeOperationResult
        {
            Removed = removed.ToArray(),
        };
    }

    /// <summary>
    /// Indexes and counts for every node are captured before any removal, and rows are listed from
    /// the highest index down. Distinct drops repeats, as when a node and its descendant are both
    /// passed and their ranges overlap.
    /// </summary>
    public TreeOperationResult Remove(IEnumerable<Node> nodes)
    {
        var s = nodes
            .Select(n => new
            {
                Node = n,
                PlainIndex = GetPlainIndex(n),
                DescendantsCount = n.GetDescendantsCount()
            })
            .OrderByDescending(e => e.PlainIndex);
            
        List<int> removed = [];
        foreach (var e in s)
        {
            var node = e.Node;
            var parent = node.Parent!;

            if (e.PlainIndex >= 0)
            {
                removed.Add(e.PlainIndex);
                removed.AddRange(Enumerable.Range(e.PlainIndex + 1, e.DescendantsCount));
            }

            parent.Children.RemoveNode(node);
        }

        return new TreeOperationResult
        {
            Removed = removed.Distinct().ToArray()
        };
    }

    /// <summary>
    /// Collapses run first, sorted descending by NodePathComparer, and expansions follow, sorted
    /// ascending. Each step's indexes are taken from the tree as the previous steps left it.
    /// </summary>
    public TreeOperationResult Update(TreeBatchOperation batch)
    {
        var last = new List<int>();
        foreach (var nodePath in batch.Collapsed.OrderByDescending(x => x, new NodePathComparer()))
        {
            last.AddRange(Collapse(nodePath).Removed);
        }

        var first = new List<int>();
        foreach (var nodePath in batch.Expanded.OrderBy(x => x, new NodePathComparer()))
        {
            first.AddRange(Expand(nodePath).Inserted);
        }

        return new TreeOperationResult
        {
            Removed = last.ToArray(),
            Inserted = first.ToArray()
        };
    }

    public Node GetNode(NodePath nodePath)
    {
        var node = (Node) this;

        // The first path element is the root's own index, so the walk starts at the root's
        // children.
        foreach (var index in nodePath.Path.Skip(1))
        {
            node = node.Children[index];
        }

        return node;
    }
        
    public Node GetNode(int index)
        => Nodes[index];

    public int GetPlainIndex(NodePath nodePath)
    {
        var node = GetNode(nodePath);
        return GetNodePlainIndex(node);
    }

    public int GetPlainIndex(Node node)
    {
        return GetNodePlainIndex(node);
    }

    public IEnumerable<Node> GetRange(int index, int count)
        => Nodes.Skip(index).Take(count);

    /// <summary>
    /// Sums the rows before a node: the parent's index plus one, plus one row and its visible
    /// descendants for each earlier sibling. The root's parent is null, which gives -2 there and -1
    /// for the root, so the root's first child is row 0. If that child shows two descendants, the
    /// next child is -1 + (1 + 2) + 1 = 3.
    /// </summary>
    private int GetNodePlainIndex(Node node)
    {
        int CalculatePlainIndex(Node c)
        {
            if (c == null!)
            {
                return -2;
            }

            if (c.Parent?.Expanded == false)
            {
                return NonVisible;
            }

            var index = GetNodePlainIndex(c.Parent);
            if (index == NonVisible)
            {
                return NonVisible;
            }

            var prev = c.PrevSibling;
            while (prev != null)
            {
                index += 1 + prev.GetDescendantsCount();
                prev = prev.PrevSibling;
            }

            return index + 1;
        }

        if (node == null!)
        {
            return -2;
        }

        // Results are memoised until Invalidate clears the map.
        if (!_nodeIndexMap.TryGetValue(node, out var r))
        {
            r = CalculatePlainIndex(node);
            _nodeIndexMap[node] = r;
        }
        return r;
    }

    private TreeOperationResult Expand(Node node)
    {
        if (node.Expanded)
        {
            return TreeOperationResult.Noop();
        }

        // When an ancestor is collapsed the node has no rows to show, so it returns before its
        // flag is touched.
        if (node.Parents().Any(x => !x.Expanded))
        {
            return TreeOperationResult.Noop();
        }

        var index = GetNodePlainIndex(node);

        node.Expanded = true;

        // The count is read after expanding so that it includes the newly shown rows. Example: a
        // node at row 4 that now shows 3 rows inserts 5, 6 and 7.
        var count = node.GetDescendantsCount();
        if (count == 0)
        {
            return TreeOperationResult.Noop();
        }

        return new TreeOperationResult
        {
            Inserted = Enumerable.Range(index + 1, count).ToArray()
        };
    }

    private TreeOperationResult Collapse(Node node)
    {
        if (!node.Expanded)
        {
            return TreeOperationResult.Noop();
        }

        if (node.Parents().Any(x => !x.Expanded))
        {
            return TreeOperationResult.Noop();
        }

        var index = GetNodePlainIndex(node);
        // The count must be read before collapsing, because a collapsed node reports zero
        // descendants.
        var count = node.GetDescendantsCount();

        node.Expanded = false;

        if (count == 0)
        {
            return TreeOperationResult.Noop();
        }

        return new TreeOperationResult
        {
            Removed = Enumerable.Range(index + 1, count).ToArray()
        };
    }

    /// <summary>
    /// Uses base.GetDescendants because this class overrides GetDescendants to return Nodes, which
    /// would recurse back into this getter.
    /// </summary>
    private List<Node> Nodes
    {
        get
        {
            if (!_valid)
            {
                _nodes.Clear();
                _nodes.AddRange(base.GetDescendants());

                _valid = true;
            }

            return _nodes;
        }
    }
}
