/*
 * Models a semicolon-separated list as an enumerable of trimmed strings, built either by parsing
 * one string or from an array of parts. The two classes differ: parsing drops blank parts, while
 * the array form keeps them as empty items. Equality and hashing in both go through enumeration,
 * so instances of either class compare by their trimmed items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface ISemicolonSeparatedString : IEnumerable<string>, IString
{
    /// <summary>
    /// FromString and FromArray build different classes.
    /// </summary>
    public static ISemicolonSeparatedString FromString(string value) => new SemicolonSeparatedString(value);
    public static ISemicolonSeparatedString FromArray(params string[] values) => new SemicolonSeparatedStringFromArray(values);

    /// <summary>
    /// Wraps a null string, so ToString gives an empty string and enumeration yields nothing; it
    /// equals any instance with no items, such as FromString(" ; ").
    /// </summary>
    public static readonly SemicolonSeparatedString Empty = new(null);
}

public class SemicolonSeparatedStringFromArray : ISemicolonSeparatedString
{
    readonly string[] items;

    public SemicolonSeparatedStringFromArray(params string[] items)
    {
        this.items = items;
    }

    public IEnumerator<string> GetEnumerator()
    {
        foreach (var item in items)
        {
            // Blank entries are kept as empty strings, so FromArray(" a ", "") yields "a" then ""
            // and does not equal FromString("a;"), which yields only "a".
            yield return item.Trim();
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override string ToString() => items.JoinStringsWithoutSkipping(";");

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;

        // Equality compares the trimmed sequences, and GetHashCode hashes the same trimmed items.
        return obj is ISemicolonSeparatedString first && first.SequenceEqual(this);
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var item in this) hash.Add(item);
        return hash.ToHashCode();
    }
}

/// <summary>
/// Items parsed from one string; blank parts are skipped and null holds none.
/// </summary>
public class SemicolonSeparatedString : ISemicolonSeparatedString
{
    readonly string value;

    public SemicolonSeparatedString(string value)
    {
        this.value = value;
    }

    public IEnumerator<string> GetEnumerator() =>
        (value ?? string.Empty).Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Returns the text untrimmed, so two equal instances can print differently.
    /// </summary>
    public override string ToString() => value ?? string.Empty;

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;

        return obj is ISemicolonSeparatedString other && other.SequenceEqual(this);
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var item in this) hash.Add(item);
        return hash.ToHashCode();
    }
}
