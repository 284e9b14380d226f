/*
 * Joins strings with a caller-chosen separator, deferring the join until ToString. For example, ",
 * " over "a" and "b" gives "a, b", and an empty sequence gives an empty string.
 */
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data.Primitives;

public class SeparatedString
{
    private readonly string separator;
    private readonly IEnumerable<string> lines;

    public SeparatedString(string separator, params string[] lines)
    {
        this.separator = separator;
        this.lines = lines;
    }

    public SeparatedString(string separator, IEnumerable<string> lines)
    {
        this.separator = separator;
        this.lines = lines;
    }

    public override string ToString() => string.Join(separator, lines);
}
