/*
 * Wraps one select field with previous and next buttons and a live-search field, so the user can
 * step through its options or search for one. Each value the search field emits is passed to the
 * source's Set, and that subscription lives in the given scope, so disposing the scope stops the
 * forwarding.
 */
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics
{
    public class SelectorViewModel<T>
    {
        public SelectorViewModel(SelectFieldViewModel<T> source, IElasticSearchAdapter<T> adapter, CompositeDisposable scope)
        {
            Prev = new PreviousButtonViewModel<T>(source);
            Next = new NextButtonViewModel<T>(source);
            // The lambda ignores its argument and always yields the source data source's Undefined
            // value.
            LifeSearch = new LifeSearchFieldViewModel<T>(_ => source.DataSource.Undefined)
            {
                Adapter = adapter,
                EmptyQueryMode = TreatEmptyQueryAs.ShowAllResult
            };
            LifeSearch.Value.Subscribe(source.Set).InScopeOf(scope);
        }

        public ITextButtonViewModelV2 Prev { get; }

        public ITextButtonViewModelV2 Next { get; }

        public LifeSearchFieldViewModel<T> LifeSearch { get; set; }
    }
}
