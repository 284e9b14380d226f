using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// A change of an IDynamicCollection: its type and the indexes of the items it touches.
/// </summary>
public class CollectionChangeEventArgs : EventArgs
{
    public CollectionChangeEventArgs(CollectionChangeType type, IEnumerable<int> affectedItems = null)
    {
        Type = type;
        AffectedItems = affectedItems ?? Array.Empty<int>();
    }

    public CollectionChangeType Type { get; }

    public IEnumerable<int> AffectedItems { get; }

    /// <summary>
    /// True for the Will* events, raised before the items change.
    /// </summary>
    public bool PreChange => Type == CollectionChangeType.WillRemove || Type == CollectionChangeType.WillClear;
}
