using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// An indexed list that reports each added and removed item with its position.
/// </summary>
public interface IEditableCollection<T> : ISimpleIndexedList<T>, IReactiveEnumerable<T>
{
}
