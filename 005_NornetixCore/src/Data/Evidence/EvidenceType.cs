/*
 * Describes an evidence type by its id, name and letter.
 */
namespace Nornetix.Core.Data.Evidence;

public class EvidenceType
{
    /// <summary>
    /// Static readonly with no initializer, so its value is always 0.
    /// </summary>
    public static readonly int All;

    public int Id { get; set; }

    public string Name { get; set; }

    public string Letter { get; set; }
}
