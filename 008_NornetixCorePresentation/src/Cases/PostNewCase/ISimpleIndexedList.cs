using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// A simple list that can also be changed by position.
/// </summary>
public interface ISimpleIndexedList<T> : ISimpleList<T>, IAbleToInsert<T>, IAbleToRemoveAt<T>
{
}
