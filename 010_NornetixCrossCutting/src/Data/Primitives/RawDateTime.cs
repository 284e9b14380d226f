/*
 * IDateTime that holds one DateTime given at construction and returns it unchanged on every read.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class RawDateTime : IDateTime
{
    public RawDateTime(DateTime dateTime) => DateTime = dateTime;

    public DateTime DateTime { get; }
}
