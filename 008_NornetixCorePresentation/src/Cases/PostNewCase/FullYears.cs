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
    /// Calendar years between birth date and now: the count goes up on the birthday itself,
    /// leap days included.
    /// </summary>
    public int Amount
    {
        get
        {
            var today = now.DateTime;
            var years = today.Year - birthDate.Year;
            if (today.Month < birthDate.Month || (today.Month == birthDate.Month && today.Day < birthDate.Day))
            {
                years--;
            }
            return years;
        }
    }
}
