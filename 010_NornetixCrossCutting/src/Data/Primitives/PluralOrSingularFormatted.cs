/*
 * Pluralizes by appending "s" for any count except 1, so "file" with a count of 3 or 0 gives
 * "files".
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.CrossCutting.Data.Primitives;

public class PluralOrSingularFormatted : IString
{
    private readonly string word;
    private readonly int count;

    public PluralOrSingularFormatted(string word, int count)
    {
        this.word = word;
        this.count = count;
    }

    public override string ToString() => (count == 1 ? word : $"{word}s");
}
