/*
 * Keeps a parent node's ordered child list and, on every change, rewrites each affected child's
 * Parent, Index and sibling links so they stay in step with the list order. The public add, insert
 * and remove methods go through InjectNode or Detach, then call Invalidate on the parent; AddRange
 * calls it only once, after the whole batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data;

public class ChildrenCollection : IEnumerable<Node>
{
    private readonly Node _parent;
    private readonly List<Node> _nodes = new List<Node>();

    public ChildrenCollection(Node parent)
    {
        _parent = parent;      
    }

    public void AddNode(Node node)
    {
        InjectNode(node);
        _parent.Invalidate();
    }

    public void Add(Node node) => AddNode(node);

    public void Add(IEnumerable<Node> nodes) => AddRange(nodes);

    public void InsertNode(int index, Node node)
    {
        InjectNode(index, node);
        _parent.Invalidate();
    }

    public void AddRange(IEnumerable<Node> nodes)
    {
        foreach (var node in nodes)
        {
            InjectNode(node);
        }
        _parent.Invalidate();
    }

    public Node this[int index] => _nodes[index];

    public bool RemoveNode(Node node)
    {
        // Checked first so that a node belonging to another parent returns false without a linear
        // search.
        if(node.Parent != _parent)
            // It isn't my child
            return false;
            
        var index = _nodes.IndexOf(node);
        if(index == -1)
            // not found
            return false;

        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        // Valid indices run from 0 to Count - 1, so an empty list rejects every index.
        if(index < 0 || index > _nodes.Count - 1)    
            throw new ArgumentOutOfRangeException();

        var node = _nodes[index];
        var prev = node.PrevSibling;
        var next = node.NextSibling;

        // The neighbours are linked to each other before removal, so the sibling chain skips the
        // removed node.
        if (prev != null)
            prev.NextSibling = next;

        if (next != null)
            next.PrevSibling = prev;

        _nodes.RemoveAt(index);
        // Every later child shifts down one; removing index 1 of four children renumbers old
        // indices 2 and 3 to 1 and 2.
        for (var x = index; x < _nodes.Count; ++x)
            _nodes[x].Index = x;

        Detach(node);
        _parent.Invalidate();
    }

    public void Clear()
    {
        foreach (var node in _nodes)
            Detach(node);

        _nodes.Clear();
        _parent.Invalidate();
    }

    public int Count => _nodes.Count;

    public IEnumerator<Node> GetEnumerator()
    {
        return _nodes.GetEnumerator();
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
            
    private void InjectNode(Node node)
    {
        InjectNode(_nodes.Count, node);
    }
        
    private void InjectNode(int index, Node node)
    {
        // The index may equal Count, which appends.
        if(index < 0 || index > _nodes.Count)    
            throw new ArgumentOutOfRangeException();

        // Renumbering happens before the insert, while _nodes[index] is still the node being
        // displaced.
        for (var x = index; x < _nodes.Count; ++x)
            _nodes[x].Index++;

        node.Index = index;
        node.Parent = _parent;
        node.NextSibling = (index < _nodes.Count ? _nodes[index] : null);
        node.PrevSibling = (index > 0 ? _nodes[index - 1] : null);

        if (node.NextSibling != null)
            node.NextSibling.PrevSibling = node;

        if (node.PrevSibling != null)
            node.PrevSibling.NextSibling = node;

        _nodes.Insert(index, node);
    }
        
    private static void Detach(Node node)
    {
        // Detached nodes end with Index 0 and no parent or siblings.
        node.Index = 0;
        node.Parent = null;
        node.PrevSibling = null;
        node.NextSibling = null;
    }
}
