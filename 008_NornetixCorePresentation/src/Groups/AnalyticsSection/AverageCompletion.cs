/*
 * Works out how much of the enrolled time the residents have completed, as a nullable percentage.
 * The report constructor gathers the residents from every entry in the report's details and passes
 * them to the list constructor.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class AverageCompletion : IScalar<Percentage?>
{
    private readonly Percentage? value;

    public AverageCompletion(SymeraReport report)
        : this(report.Details.SelectMany(x => x.Value))
    {
    }

    public AverageCompletion(IEnumerable<SymeraResidentInfo> residents)
    {
        // All returns true on an empty sequence, so no residents, or residents whose total time is
        // all zero, give null instead of a division by zero. Otherwise the summed seconds are
        // passed on; for example, 1800 s completed of 3600 s enrolled becomes Percentage(1800,
        // 3600).
        if (residents.Select(x => x.TimeTotal).All(x => x.Equals(TimeSpan.Zero)))
        {
            this.value = null;
        }
        else
        {
            var completed = residents.Sum(x => x.TimeCompleted.TotalSeconds);
            var enrolled = residents.Sum(x => x.TimeTotal.TotalSeconds);
            this.value = new Percentage(completed, enrolled);
        }
    }

    public Percentage? Value
    {
        get { return this.value; }
    }
}
