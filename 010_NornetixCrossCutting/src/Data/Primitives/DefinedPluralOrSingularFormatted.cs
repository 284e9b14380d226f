/*
 * Chooses between two caller-supplied word forms by count. Only a count of exactly 1 gives the
 * singular, so 0, negatives and 2 or more all give the plural.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.CrossCutting.Data.Primitives;

public class DefinedPluralOrSingularFormatted : IString
{
    private readonly string singular;
    private readonly string plural;
    private readonly int count;

    public DefinedPluralOrSingularFormatted(string singular, string plural, int count)
    {
        this.singular = singular;
        this.plural = plural;
        this.count = count;
    }

    public override string ToString() => (count == 1 ? singular : plural);
}
