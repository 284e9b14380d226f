/*
 * Pairs a completed count with a total count; nothing checks one against the other.
 */
namespace Nornetix.Core.Data.PassPeak;

public class Accomplishment
{
    public int Completed { get; set; }
    public int Total { get; set; }
}
