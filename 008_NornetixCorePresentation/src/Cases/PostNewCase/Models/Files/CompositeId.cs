/*
 * Holds two string parts joined as first_second, built either from the parts or from that string,
 * and exposes them through tuple deconstruction.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CompositeId
{
    private readonly string first;
    private readonly string second;

    public CompositeId(string serialized)
    {
        // Text after a second underscore is dropped, so "a_b_c" gives a and b; a string with no
        // underscore throws IndexOutOfRangeException.
        var split = serialized.Split("_");
        first = split[0];
        second = split[1];
    }

    public CompositeId(string first, string second)
    {
        this.first = first;
        this.second = second;
    }

    public void Deconstruct(out string a, out string b)
    {
        a = first;
        b = second;
    }

    public string Serialize() =>
        String.Concat(first, "_", second);
}
