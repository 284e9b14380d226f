using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.SmartLearning;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation.Cards;

/// <summary>
/// Screen model for one card deck; call Initialize before OnStart, since Load reads the deck id and
/// start index that Initialize stores.
/// </summary>
public class CardDeckViewModel : ViewModel, IHasInitializer<CardDeckViewModel.Params>, IHasInitializer, ITitleProvider
{
    private readonly INavigationService navigation;
    private string tenant = null!;
    private int id;
    private int? firstCardIndex;

    public CardDeckViewModel(ApiService api, INavigationService navigation)
    {
        this.navigation = navigation;
        tenant = Tenant.Current.Id;

        Load = new AsyncOperation(async ct =>
        {
            // The take is started before the deck is fetched, and its result is handed to
            // CardSlides below.
            var priorityTakeSharedCardsId = await api.Cards.StartCardSetTake(tenant, id, ct);
            var set = await api.Cards.GetCardSet(tenant, id, ct);
            LearningStats? userStats = null;
            // Only SL decks get a stopwatch; for other types Stopwatch stays as it was and is
            // passed to the slides as is.
            if (set.Type == CardSetType.SmartLearning)
            {
                try
                {
                    // A Forbidden reply is swallowed, so userStats stays null and no stopwatch is
                    // created; any other failure ends the whole load.
                    userStats = await api.LearningSessions.GetStatistics(tenant, ct);
                }
                catch (WellKnownServiceException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
                {
                    // Чел задатчил длиннющий пост, типа можно каждый раз загружать статистику при заходе, что бы во время сессии иметь корректные данные,
                    // при этом в SL ссылка на колоды может открываться другуми пользователями.
                    // Если просто загружать статистику при заходе в SL страницу - то этого будет недостаточно.
                    // Поэтому мы должны загружать статистику при любом переходе, что - бы если сессия уже началась - то была запрошена сессионная статистика.
                    // Если же не начался - то будет запрошена обычная статикстика
                }
                
                if (userStats != null)
                {
                    Stopwatch = new StopWatch(userStats.TimeSpent);
                }
                // Raised even when no stopwatch was made, so bindings still re-read the value.
                OnPropertyChanged(nameof(Stopwatch));
            }

            // Falls back to the deck code when the server title is null or empty, replacing the
            // title set in Initialize.
            Title = !string.IsNullOrEmpty(set.Title) ? set.Title : set.Code;
            OnPropertyChanged(nameof(Title));

            // Out-of-range or missing start index falls back to 0; with 5 cards, index 5 or -1
            // opens card 0.
            Slides = new CardSlides(set, priorityTakeSharedCardsId!)
            {
                Tenant = tenant,
                PageIndex = firstCardIndex >= 0 && firstCardIndex < set.CardsCount ? firstCardIndex.Value : 0,
                Stopwatch = Stopwatch,
                AfterDeletingCard = Weak.Action1<CardDeckViewModel, TopicCardDeletedMessage>(this, (me, data) =>
                {
                    // Reloads the whole deck after a delete; skipped if a load is already running.
                    Load.ExecuteIfNotRunning();
                })
            };
            OnPropertyChanged(nameof(Slides));
        });
    }

    public IAsyncOperation Load { get; }

    public string Title { get; private set; } = null!;
    
    public StopWatch? Stopwatch { get; private set; }

    public CardSlides Slides { get; private set; } = null!;

    public void Initialize(Params parameters)
    {
        id = int.Parse(parameters.CardSet.Id);
        Title = parameters.CardSet.Title;
        firstCardIndex = parameters.CardIndex;
    }

    public void Initialize(object parameters)
    {
        Initialize((Params)parameters);
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Slides is set only by a finished load, so a later OnStart does not reload while it is
        // set.
        if (Slides == null)
        {
            Load.ExecuteIfNotRunning(); // запускаем асинхронную загрузу, только при самом первом вызове OnStart()
        }
    }

    public class Params
    {
        public ObjectLink CardSet { get; set; }
        public int? CardIndex { get; set; }

        public static Params Deck(ObjectLink deck) => new Params { CardSet = deck };
        public static Params DeckCard(ObjectLink deck, int cardIndex) => new Params 
        { 
            CardSet = deck, CardIndex = cardIndex
        };
    }
}
