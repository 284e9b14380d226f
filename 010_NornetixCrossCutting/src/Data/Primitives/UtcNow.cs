/*
 * IDateTime that returns the current UTC time afresh on every read.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class UtcNow : IDateTime
{
    public DateTime DateTime => DateTime.UtcNow;
}
