/*
 * Publishes a title and an average completion for a group of residents. Both go through replay
 * subjects of size one, so a subscriber that arrives late still gets the latest value.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.CrossCutting.Data.Primitives;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class PassCategoryAverageReportViewModel
    {
        private readonly ReplaySubject<Percentage?> progress = new (1);
        private readonly ReplaySubject<string> title = new (1);

        public IObservable<string> Title => title;

        public IObservable<Percentage?> Progress => progress;

        public void Set(IEnumerable<SymeraResidentInfo> residents)
        {
            // The sequence is enumerated by each Count() call and again by AverageCompletion, so a
            // lazy sequence runs several times. An empty set gives a count of 0.
            title.OnNext($"Average for {residents.Count()} {new PluralOrSingularFormatted("resident", residents.Count())}");
            progress.OnNext(new AverageCompletion(residents).Value);
        }
    }
}
