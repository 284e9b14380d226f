/*
 * Keeps an ordered copy of topic links and a current position, held in an observable container
 * that starts at 0. Next and Prev move that position one step and return null without moving at
 * either end, and Current reads or moves it by topic identity. At least one topic is needed, since
 * Current indexes the list directly.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Topics;

public class TopicsBundle
{
    private readonly List<ObjectLink> _topics;

    public IValueContainer<int> Index { get; }

    public TopicsBundle(IEnumerable<ObjectLink> topics)
    {
        _topics = new List<ObjectLink>(topics);
        Index = new SimpleValueContainer<int>(0);
    }

    public ObjectLink this[int index] => _topics[index];

    public ObjectLink Current
    {
        get => this[Index.Value];
        set
        {
            // A topic not in the list gives -1 and leaves the position unchanged.
            var i = IndexOf(value);
            if (i != -1)
                Index.Value = i;
        }
    }

    public ObjectLink Next()
    {
        if (Index.Value < _topics.Count - 1)
        {
            Index.Value++;
            return this[Index.Value];
        }

        return null;
    }
    
    public ObjectLink Prev()
    {
        if (Index.Value > 0)
        {
            Index.Value--;
            return this[Index.Value];
        }
    
        return null;
    }

    /// <summary>
    /// Checks the current topic first to skip the search; otherwise it returns the first list
    /// position with the same Id, or -1.
    /// </summary>
    public int IndexOf(ObjectLink topic) => Current.Id == topic.Id ? Index.Value : _topics.FindIndex(x => x.Id.Equals(topic.Id));

    public int Count => _topics.Count;
}
