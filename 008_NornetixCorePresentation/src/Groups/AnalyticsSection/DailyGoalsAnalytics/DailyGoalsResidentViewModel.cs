/*
 * Builds the per-resident view of a daily reading report. It holds the resident's details and two
 * progress gauges, one for cards and one for questions and articles, each fed from that resident's
 * statistics alone.
 */
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class DailyGoalsResidentViewModel
{
    private readonly DailyReadingResidentInfo info;

    public DailyGoalsResidentViewModel(
        DailyReadingResidentInfo info,
        INavigationService navigation,
        System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        this.info = info;
        Info = new ResidentInfoViewModel(info, navigation);
        Cards = DoubleProgressViewModel.Cards(subscriptions);
        QuestionsAndArticles = DoubleProgressViewModel.QuestionsAndArticles(subscriptions);

        // Set takes a sequence, so each statistic is wrapped in a one-item collection; the learned
        // and total sums then equal this resident's own counts.
        Cards.Set(
        [
            info.Cards,
        ]);
        QuestionsAndArticles.Set(
        [
            info.QuestionsAndArticles,
        ]);
    }

    public ResidentInfoViewModel Info { get; }

    public DoubleProgressViewModel Cards { get; }

    public DoubleProgressViewModel QuestionsAndArticles { get; }
}
