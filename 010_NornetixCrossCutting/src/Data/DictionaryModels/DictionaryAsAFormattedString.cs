/*
 * Renders a dictionary-like object as multi-line text: a heading line built from
 * GetNameOrClassName, then one line per entry, joined with the platform newline.
 */
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.CrossCutting.Data.DictionaryModels;

public class DictionaryAsAFormattedString
{
    private readonly IDictionaryCompatible d;

    public DictionaryAsAFormattedString(IDictionaryCompatible d) => this.d = d;

    public DictionaryAsAFormattedString(Dictionary<string, string> d)
        : this(new DictionaryScalar(d))
    { }

    /// <summary>
    /// Each entry becomes a line like [a] =&gt; '1' for key "a" and value "1"; an empty dictionary
    /// yields only the heading line.
    /// </summary>
    public override string ToString()
    =>
        new NewLineSeparatedString(
            new CompositeEnumerable<string>()
                .Add($"Item: {d.GetNameOrClassName()}")
                .Add(d.AsDictionary().Select((x) => $"[{x.Key}] => '{x.Value}'"))
            ).ToString();
}
