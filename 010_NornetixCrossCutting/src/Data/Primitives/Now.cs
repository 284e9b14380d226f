/*
 * IDateTime that returns the local system time afresh on every read.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class Now : IDateTime
{
    public DateTime DateTime => DateTime.Now;
}
