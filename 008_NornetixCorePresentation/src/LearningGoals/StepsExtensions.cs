using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.LearningGoals;

public static class StepsExtensions
{
    /// <summary>
    /// Numbers from 1, by position, the items that are IIndexed; the others keep their place.
    /// </summary>
    public static void TryToReindex<T>(this IEnumerable<T> items)
    {
        var index = 0;
        foreach (var item in items)
        {
            index++;
            if (item is IIndexed indexed)
            {
                indexed.Index = index;
            }
        }
    }

    /// <summary>
    /// The item after current, or the first when current is null, last or not in the sequence.
    /// </summary>
    public static T GetNextOrFirst<T>(this IEnumerable<T> items, T current) where T : class
    {
        var list = items.ToList();
        var position = current == null ? -1 : list.IndexOf(current);
        return position >= 0 && position < list.Count - 1 ? list[position + 1] : list.FirstOrDefault();
    }
}
