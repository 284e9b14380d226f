/*
 * Settable IDateTime whose starting value is the local time at construction, read through Now.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class MutableDateTime : IDateTime
{
    public DateTime DateTime { get; set; } = new Now().DateTime;
}
