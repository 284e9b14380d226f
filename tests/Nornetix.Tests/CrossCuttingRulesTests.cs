/*
 * Checks that IntInRange clamps values into a range parsed from interval text, and that
 * FormatStringParser finds composite-format placeholders while skipping escaped braces.
 */
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Text;
using Xunit;

namespace Nornetix.Tests;

public class CrossCuttingRulesTests
{
    [Fact]
    public void IntInRange_ClampsIntoTheParsedRange()
    {
        // Out-of-range values are clamped to the nearest bound when set: 9 becomes 5, and -3
        // becomes 1.
        var closed = new IntInRange("[1, 5]");
        closed.Int = 9;
        Assert.Equal(5, closed.Int);
        closed.Int = -3;
        Assert.Equal(1, closed.Int);

        // The inf upper bound leaves large values as they are.
        var unboundedRight = new IntInRange("[0, inf)");
        unboundedRight.Int = 1000;
        Assert.Equal(1000, unboundedRight.Int);
    }

    [Fact]
    public void FormatStringParser_FindsPlaceholdersAndSkipsEscapedBraces()
    {
        // The "{{" is an escaped brace, so "1}" is not a placeholder. Only {0}, which starts at
        // index 3, and {12} are found.
        var entries = FormatStringParser.Parse("Hi {0}, {{1} and {12}!");

        Assert.Equal(2, entries.Count);
        Assert.Equal(3, entries[0].StartIndex);
        Assert.Equal("{0}", entries[0].Value);
        Assert.Equal(12, entries[1].ParameterIndex);
        Assert.Throws<ArgumentNullException>(() => FormatStringParser.Parse(null));
    }

    [Fact]
    public void FormatStringParser_ReadsTheIndexBeforeAnAlignmentOrFormat()
    {
        // The index is read up to the alignment comma or format colon, while Value keeps the whole
        // placeholder.
        var entries = FormatStringParser.Parse("{0,5} costs {1:N2}");

        Assert.Equal(new[] { 0, 1 }, entries.Select(e => e.ParameterIndex));
        Assert.Equal("{1:N2}", entries[1].Value);
    }
}
