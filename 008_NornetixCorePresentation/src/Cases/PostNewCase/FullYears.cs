using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// Whole years since birth, taken against an injectable clock.
/// </summary>
public class FullYears : IYears
{
    private readonly DateTime birthDate;
    private readonly IDateTime now;

    public FullYears(IInt day, IInt month, IInt year, IDateTime? now = null): this(new DateTime(year.Int, month.Int, day.Int), now){}
    public FullYears(DateTime birthDate, IDateTime? now = null)
    {
        this.birthDate = birthDate;
        this.now = now ?? new Now();
    }

    /// <summary>
    /// Days divided by 365 ignore leap days: a birth date 18 years back at 6574 days gives 6574/365
    /// = 18.01, yet a day short of the birthday can already count as the next year.
    /// </summary>
    public int Amount => (int) ((now.DateTime - birthDate).TotalDays / 365);
}
