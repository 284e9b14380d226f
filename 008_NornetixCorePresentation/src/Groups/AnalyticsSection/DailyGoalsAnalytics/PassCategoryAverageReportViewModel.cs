/*
 * Shows an average over a set of residents. It has a title with the resident count and two
 * progress gauges, one for cards and one for questions and articles, both built on the same
 * subscriptions.
 */
using Nornetix.Core.Data.PassStatistics;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class PassCategoryAverageReportViewModel(CompositeDisposable subscriptions)
{
    private readonly ReplaySubject<string> title = new(1);

    public IObservable<string> Title => title;

    public DoubleProgressViewModel Cards { get; } = DoubleProgressViewModel.Cards(subscriptions);

    public DoubleProgressViewModel QuestionsAndArticles { get; } = DoubleProgressViewModel.QuestionsAndArticles(subscriptions);

    public void Set(IEnumerable<DailyReadingResidentInfo> residents)
    {
        // The resident count feeds both the number and the noun, so 3 residents gives "Average for
        // 3" followed by the formatted noun. The sequence is enumerated again by each Set call
        // below.
        title.OnNext(
            $"Average for {residents.Count()} {new PluralOrSingularFormatted("resident", residents.Count())}");

        Cards.Set(residents.Select(x => x.Cards));
        QuestionsAndArticles.Set(residents.Select(x => x.QuestionsAndArticles));
    }
}
