/*
 * Names a day counted back from a reference date: 0 gives "Today" and 1 gives "Yesterday". Offsets
 * 2 through 7 give the weekday, so 3 back from a Friday is Tuesday. Any other offset, including
 * negatives, gives "N Days Ago".
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.CrossCutting.Data.Primitives;

public class DayReferenceName : IString
{
    private readonly IDateTime now;
    private readonly int offset;

    public DayReferenceName(IDateTime now, int offset)
    {
        this.now = now;
        this.offset = offset;
    }

    public override string ToString() => offset switch
    {
        0 => "Today",
        1 => "Yesterday",
        >0 and <=7 => now.DateTime.AddDays(-offset).DayOfWeek.ToString(),
        _ => $"{offset} Days Ago"
    };
}
