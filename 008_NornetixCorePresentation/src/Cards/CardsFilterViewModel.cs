/*
 * Builds the first step of card deck creation: a set of filter controls whose combined selection
 * is counted on the server. Load fetches the lookup options, turns them into filterings, and
 * merges all of their change events into one connected stream that starts with a value, so a first
 * count runs right away. Each change asks the server for a fresh count and writes the result into
 * Total, which decides whether Next is enabled. Next carries the count and a lookup built from the
 * current values to the deck creation screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Cards.Lookup;
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Filterings;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data;
using System.Collections.ObjectModel;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Cards;

public class CardsFilterViewModel : ViewModel, IScreen, ITrackable, ITitleProvider
{
    private string _tenant;
    private readonly IApiService _api;
    private readonly INavigationService _navigation;
    private RelayCommand _next;
    private ICommand _reset;
    private ContentLookupOptions _options;
    private List<ContentFiltering> _filterings = new();
    private DynamicValue<int> _total = DynamicValue.Undefined<int>();

    public CardsFilterViewModel(IApiService api, INavigationService navigation)
    {
        _tenant = Tenant.Current.Id;
        _api = api;
        _navigation = navigation;
        _next = new RelayCommand(ExecuteNext, CanExecuteNext);
        _reset = new RelayCommand(ExecuteReset);
        Load = new AsyncOperation(async ct =>
        {
            _options = await api.Cards.GetLookupOptions(_tenant, ct);
            _filterings.AddRange(_options.BuildFilters());

            var filterChanges = _filterings
                .Select(filtering => Observable.FromEvent(
                    h => filtering.OnChange += h,
                    h => filtering.OnChange -= h))
                .Merge()
                .Multicast(new BehaviorSubject<Unit>(Unit.Default));

            filterChanges
                .TakeFirstThanThrottle(TimeSpan.FromSeconds(.3))
                .Select(_ => Count())
                .Switch()
                .ObserveOn(App.Schedulers.UI)
                .Subscribe(data =>
                {
                    // Failures still reach Total as Unavailable values holding the previous
                    // number; the exception is only reported here.
                    Exception exception = data.GetException();
                    if (exception != null)
                    {
                        ExceptionHandler.Handle(exception);
                    }
                    Total = data;
                    _next.RaiseCanExecuteChanged();
                });
            filterChanges.Subscribe(_ => Console.WriteLine("Filter changed"));
            // Until Connect is called, changes from the filterings don't reach the subscribers
            // above.
            filterChanges.Connect();
            // Filterings wraps the same list that AddRange just filled, so its reference doesn't
            // change and the view has to be told explicitly.
            OnPropertyChanged(nameof(Filterings));
        });
        Filterings = new ReadOnlyCollection<ContentFiltering>(_filterings);
    }

    public string Title => "Create Card Deck";

    public IAsyncOperation Load { get; }

    public IReadOnlyCollection<ContentFiltering> Filterings { get; }

    public DynamicValue<int> Total
    {
        get => _total;
        private set => this.SetAndRaiseIfChanged(ref _total, value);
    }

    private IObservable<DynamicValue<int>> Count()
    {
        // The last known number is carried through Loading and Unavailable so the view keeps
        // showing it. For example, with 12 shown, a change yields Loading(12), then either
        // Ready(5) or Unavailable(12).
        int total = Total.Data;
        return Observable.Concat(
            Observable.Return(DynamicValue.Loading(total)),
            Observable.FromAsync(async ct =>
            {
                FlashCardLookup lookup = GetLookup();
                int count = (await _api.Cards.Count(_tenant, lookup, ct)).MatchAllCount;
                return DynamicValue.Ready(count);
            }).Catch(ex => Observable.Return(DynamicValue.Unavailable<int>(ex, total))));
    }

    public ICommand Next => _next;

    public ICommand Reset => _reset;

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = AnalyticsResources.CardsCreateCardDeckStep1
        };
    }

    private FlashCardLookup GetLookup()
    {
        FlashCardLookup lookup = new();
        foreach (ContentFiltering filtering in _filterings)
        {
            // Each filtering's value goes under its Key; if two filterings share a key, the later
            // one wins.
            lookup.Filters[filtering.Key] = filtering.GetValue();
        }

        return lookup;
    }
    protected override void OnStart()
    {
        base.OnStart();
        // _options is set only after the lookup options arrive, so a start after a failed fetch
        // tries again.
        if (_options == null)
        {
            Load.ExecuteIfNotRunning();
        }
    }

    private bool CanExecuteNext()
    {
        // Next is enabled only for a finished count above zero, so Ready(0), Loading and
        // Unavailable all disable it.
        if (Total.State == DynamicValueState.Ready)
        {
            return Total.Data > 0;
        }
        return false;
    }

    private void ExecuteNext()
    {
        _navigation.Push<CreateCardDeckViewModel>(new CreateCardDeckViewModel.Params
        {
            AvailableCardsCount = Total.Data,
            CardsLookup = GetLookup(),
        });
    }

    private void ExecuteReset()
    {
        // Nothing to put back before the options are loaded.
        if (_options == null)
        {
            return;
        }

        // Each filter goes back to the defaults it was built with; its change counts again.
        foreach (ContentFiltering filtering in _filterings)
        {
            // Filterings are matched to option filters by name; a missing match, selection or
            // default list passes null to SetValue.
            ContentFilter filter = _options.Filters.FirstOrDefault(x => x.Name == filtering.Key);
            filtering.SetValue(filter?.Selection?.Defaults?.ToArray<object>());
        }
    }
}
