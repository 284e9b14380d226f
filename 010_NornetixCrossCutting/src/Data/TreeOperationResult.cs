/*
 * Holds the row indexes inserted into and removed from a flat tree view, and can combine two
 * results when each one is a pure expand or collapse.
 */
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.CrossCutting.Data;

public class TreeOperationResult
{
    public int[] Inserted { get; set; } = Array.Empty<int>();
    public int[] Removed { get; set; } = Array.Empty<int>();

    public bool IsNoop() => Inserted.Length == 0 && Removed.Length == 0;

    public static TreeOperationResult Noop() => new();

    /// <summary>
    /// If this result removes rows, its removals are kept and only the second result's insertions
    /// are added. If it inserts rows, the second result's removals are shifted down by the insert
    /// count: Inserted [5,6,7] with a second Removed [10,11] gives Removed [7,8]. A result holding
    /// both kinds, or an empty first result, throws.
    /// </summary>
    public TreeOperationResult MergeWith(TreeOperationResult secondOperation)
    {
        if ((Removed.Length != 0 && Inserted.Length != 0) ||
            (secondOperation.Removed.Length != 0 && secondOperation.Inserted.Length != 0))
        {
            throw new RalvatiaException("Method working only with collapse and expand operation. Specific cases are out of scope");
        }

        if (Removed.Length != 0)
        {
            return new TreeOperationResult
            {
                Removed = Removed,
                Inserted = secondOperation.Inserted
            };
        }
        else if (Inserted.Length != 0)
        {
            return new TreeOperationResult
            {
                Inserted = Inserted,
                Removed = secondOperation.Removed.Select(x => x - Inserted.Length).ToArray()
            };
        }
        else
        {
            throw new RalvatiaException("Method working only with collapse and expand operation. Specific cases are out of scope");
        }
    }

    public override string ToString() => $"Inserted: {Inserted.ToFormattedString()}; Removed: {Removed.ToFormattedString()}";
}
