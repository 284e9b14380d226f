/*
 * Publishes the current pass title and logo as streams, which are filled from whichever report or
 * chart parameters were given last. One-slot replay subjects let a view that subscribes late still
 * get the latest values.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class PassTitleViewModel : IPassTitleViewModel
{
    private readonly ReplaySubject<string> passTitle = new(1);
    private readonly ReplaySubject<string> passLogo = new(1);

    public IObservable<string> PassTitle => this.passTitle;

    public IObservable<string> PassLogo => this.passLogo;

    public void Set(SymeraReport report)
    {
        this.passTitle.OnNext(report.GroupName);
        this.passLogo.OnNext(report.GroupLogo);
    }

    public void Set(DailyReadingReport report)
    {
        this.passTitle.OnNext(report.GroupName);
        this.passLogo.OnNext(report.GroupLogo);
    }

    public void Set(DailyGoalsChartsViewModel.Parameters parameters)
    {
        this.passTitle.OnNext(parameters.PassName);
        this.passLogo.OnNext(parameters.PassUrl);
    }

    /// <summary>
    /// Only the title is updated here, so the logo stream keeps its earlier value, or has nothing
    /// if no logo was ever set.
    /// </summary>
    public void Set(IndividualReports parameters)
    {
        this.passTitle.OnNext(parameters.GroupName);
    }
}
