using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A field whose value is picked from the results of a search run as the user types.
/// </summary>
public class LifeSearchFieldViewModel<T> : FieldViewModel<T>
{
    private readonly Func<ISearchAdapter<T>, T> undefined;
    private readonly BehaviorSubject<LifeSearchResult> results = new(new EmptyLifeSearchResult());
    private ISearchAdapter<T> adapter;
    private CancellationTokenSource lastSearch;

    /// <param name="undefined">Reads the empty value from the adapter once it is set.</param>
    public LifeSearchFieldViewModel(Func<ISearchAdapter<T>, T> undefined)
        : base(default(T))
    {
        this.undefined = undefined;
    }

    /// <summary>
    /// Takes the empty value from the adapter's own Undefined.
    /// </summary>
    public LifeSearchFieldViewModel()
        : this(adapter => adapter.Undefined)
    {
    }

    /// <summary>
    /// Gets or sets the adapter the search runs through; setting it makes its empty value the
    /// field's default.
    /// </summary>
    public ISearchAdapter<T> Adapter
    {
        get => adapter;
        set
        {
            adapter = value;
            DefaultValue = () => undefined(adapter);
            Init(DefaultValue());
        }
    }

    /// <summary>
    /// Gets or sets what an empty query shows.
    /// </summary>
    public TreatEmptyQueryAs EmptyQueryMode { get; set; } = TreatEmptyQueryAs.ShowNothing;

    /// <summary>
    /// Gets the result of the latest search.
    /// </summary>
    public IObservable<LifeSearchResult> Results => results;

    /// <summary>
    /// Runs a search for the query; a newer search cancels the one before.
    /// </summary>
    public async Task Search(string query)
    {
        lastSearch?.Cancel();
        var cancellation = lastSearch = new CancellationTokenSource();
        query ??= string.Empty;

        if (query.Length == 0 && EmptyQueryMode == TreatEmptyQueryAs.ShowNothing)
        {
            results.OnNext(new EmptyLifeSearchResult { Query = query });
            return;
        }

        try
        {
            LifeSearchResult result = Adapter switch
            {
                IElasticSearchAdapter<T> es => new SuccessLifeSearchResult
                {
                    Query = query,
                    Items = es.StartSearch(query, cancellation.Token)
                },
                IKeywordSearchAdapter<T> ks => new SuccessKeywordSearchResult
                {
                    Query = query,
                    Items = ks.StartSearch(query, cancellation.Token)
                },
                IUniversalSearchAdapter<T> u => new SuccessLifeSearchResult<IEnumerable<T>>
                {
                    Query = query,
                    Items = await u.SearchAsync(query, cancellation.Token)
                },
                _ => new EmptyLifeSearchResult { Query = query }
            };

            if (!cancellation.IsCancellationRequested)
            {
                results.OnNext(result);
            }
        }
        catch (Exception e) when (!cancellation.IsCancellationRequested)
        {
            results.OnNext(new FailLifeSearchResult { Query = query, Exception = e });
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Picks the item a search hit stands for.
    /// </summary>
    public void Select(object hit) => Set(new SearchItem<T>(Adapter, hit).Value);
}
