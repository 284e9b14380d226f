/*
 * Drives a two-ring progress gauge that has a title and ring labels, and Set feeds it from a
 * sequence of learn statistics. Set pushes averaged completions into the meter and summed counts
 * into replayed streams. A watch on the meter's completion reports whether it has reached 100.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class DoubleProgressViewModel
{
    private readonly BehaviorSubject<bool> isOk = new(false);
    private readonly ReplaySubject<int> learned = new(1);
    private readonly ReplaySubject<int> total = new(1);

    public Meter Progress { get; } = new();

    public DoubleProgressViewModel(string title, string inner, string outer, CompositeDisposable subscriptions)
    {
        Title = title;
        Inner = inner;
        Outer = outer;

        Progress.ObserveProperty(x => x.Completion)
            .Subscribe(value =>
            {
                // Only exactly 100 counts as done; 99 or any other value reports false.
                isOk.OnNext(value == 100);
            })
            .InScopeOf(subscriptions);
    }

    public string Title { get; }
    public IObservable<bool> IsOk => isOk;

    public string Inner { get; }

    public string Outer { get; }

    public IObservable<int> Learned => learned;

    public IObservable<int> Total => total;

    public static DoubleProgressViewModel Cards(CompositeDisposable subscriptions)
    {
        return new("Cards", "Mastery", "Cards", subscriptions);
    }

    public static DoubleProgressViewModel QuestionsAndArticles(CompositeDisposable subscriptions)
    {
        return new("Questions & Articles", "Mastery", "Questions & Articles", subscriptions);
    }

    public void Set(IEnumerable<LearnStatistics> data)
    {
        // Statistics with a TotalCount of zero are left out of the outer average but still count
        // toward the inner mastery average.
        Progress.SetOuter(data.Where(x => x.TotalCount > 0).Select(x => x.ItemsCompletion).AverageOrDefault());
        Progress.SetInner(data.Select(x => x.MasteryCompletion).AverageOrDefault());

        // These sums include the zero-total statistics. Each replay buffer holds one value, so
        // late subscribers see the latest counts.
        learned.OnNext(data.Sum(x => x.LearnedCount));
        total.OnNext(data.Sum(x => x.TotalCount));
    }
}
