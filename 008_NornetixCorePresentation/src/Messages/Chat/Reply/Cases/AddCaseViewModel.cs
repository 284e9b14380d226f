/*
 * Lets the user pick one case, or several, through keyword search limited to case items, and hands
 * the choice back to whoever opened the screen. The caller passes Parameters through Initialize to
 * set the callbacks. Each search field's value stream then calls the matching callback and
 * navigates back on the first usable selection. Until Initialize runs, both callbacks are empty
 * lambdas, so a selection only closes the screen.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using ILogger = Nornetix.CrossCutting.Logging.ILogger;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;

public class AddCaseViewModel : ReactiveViewModel, IHasInitializer<AddCaseViewModel.Parameters>, IHasInitializer, ITitleProvider, ILoadable, ITrackable, IScreen
{
    /// <summary>
    /// Both callbacks start as empty lambdas, so a selection made before Initialize does not throw.
    /// Initialize replaces them, and a null coming from Parameters would make the later call throw.
    /// </summary>
    private Action<CaseBrief> callback = _ => { };
    private Action<CaseBrief[]> selectManyCallback = _ => { };

    private readonly BehaviorSubject<bool> isBusy = new BehaviorSubject<bool>(false);
    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();

    public AddCaseViewModel(INavigationService navigationService, BusinessLogic.Search.ISearchService searchService)
    {
        Case = new LifeSearchFieldViewModel<CaseBrief>(adapter => adapter.Undefined)
        {
            Title = "Case",
            Adapter = new KeywordSearchAdapter<CaseBrief>(
                CaseBrief.Undefined,
                searchService,
                new[]
                {
                    ItemType.Case
                },
                hit => hit.CaseHit)
        };

        // Only a real pick passes: null and the CaseBrief.Undefined placeholder are dropped, and
        // DistinctUntilChanged stops the same case from firing twice in a row. The callback runs
        // before Back is called.
        Case.Value.DistinctUntilChanged()
            .Where(x => x != null && x != CaseBrief.Undefined)
            .Subscribe(x =>
            {
                callback(x);
                navigationService.Back();
            })
            .InScopeOf(Subscriptions);

        MultipleCases = new MultiselectLifeSearchFieldViewModel<CaseBrief>(
            new LifeSearchFieldViewModel<CaseBrief>(adapter => adapter.Undefined)
            {
                Title = "Case",
                Adapter = new KeywordSearchAdapter<CaseBrief>(
                    CaseBrief.Undefined,
                    searchService,
                    new[]
                    {
                        ItemType.Case
                    },
                    hit => hit.CaseHit)
            },
            Subscriptions);
        // An empty selection is ignored. Any non-empty array, such as two picked cases, goes whole
        // to selectManyCallback in one call, and then the screen navigates back.
        MultipleCases.Value.DistinctUntilChanged()
            .Where(x => x.Any())
            .Subscribe(x =>
            {
                selectManyCallback(x);
                navigationService.Back();
            })
            .InScopeOf(Subscriptions);
    }

    public LifeSearchFieldViewModel<CaseBrief> Case { get; }
    public MultiselectLifeSearchFieldViewModel<CaseBrief> MultipleCases { get; }

    public void Initialize(Parameters parameters)
    {
        callback = parameters.Callback;
        selectManyCallback = parameters.SelectManyCallback;
    }

    public void Initialize(object parameters)
    {
        // The cast is unchecked, so an argument of any other type throws InvalidCastException.
        Initialize((Parameters)parameters);
    }

    public string Title => "Case Attachment";
    public IObservable<bool> IsBusy => isBusy;

    public Nornetix.Core.Infrastructure.Analytics.Screen GetScreenInfo()
    {
        return new Nornetix.Core.Infrastructure.Analytics.Screen(Nornetix.Core.Infrastructure.Resources.Analytics.AddCaseReference);
    }
    
    public class Parameters : IPassByReference
    {
        public Action<CaseBrief> Callback { get; set; }
        public Action<CaseBrief[]> SelectManyCallback { get; set; }
    }
}
