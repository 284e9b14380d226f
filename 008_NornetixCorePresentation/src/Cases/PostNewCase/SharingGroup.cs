/*
 * A sharing group identified only by a string id, which is also its display text.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class SharingGroup : ILocalizable
{
    /// <summary>
    /// The placeholder group uses the id "0" and shows "0".
    /// </summary>
    public static SharingGroup Undefined { get; } = new("0");

    public SharingGroup(string id)
    {
        Id = id;
    }

    public string Id { get; }

    public string ToLocalizedString()
    {
        return Id;
    }
}
