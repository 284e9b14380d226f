using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public static class IndexedExtensions
{
    /// <summary>
    /// Numbers the items by their position, the first getting shift (1, as a procedure's title counts), and returns them.
    /// </summary>
    public static IEnumerable<T> Reindex<T>(this IEnumerable<T> items, int shift = 1) where T : IIndexed
    {
        var list = items.ToList();
        for (var i = 0; i < list.Count; i++)
        {
            list[i].Index = i + shift;
        }

        return list;
    }
}
