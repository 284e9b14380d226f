/*
 * Joins lines with Environment.NewLine only when ToString is called, so a lazy sequence is
 * enumerated again at each call rather than at construction.
 */
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data.Primitives;

public class NewLineSeparatedString
{
    private readonly IEnumerable<string> lines;

    public NewLineSeparatedString(params string[] lines) => this.lines = lines;

    public NewLineSeparatedString(IEnumerable<string> lines) => this.lines = lines;

    public override string ToString() => string.Join(Environment.NewLine, lines);
}
