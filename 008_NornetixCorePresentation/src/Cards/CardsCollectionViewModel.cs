/*
 * Loads a list of cards into slides, optionally narrowed by a content breakdown filter. Initialize
 * must come first: it stores the listing and breakdown URLs and creates Filter only when a
 * breakdown URL exists. On start, Load either restores a saved filter from the payload or fetches
 * the breakdown. It then hooks selection changes, copies the selection into the private lookup
 * filter and starts LoadSlides, which fetches the list with that lookup. Separately, a slider
 * position is published to observers, and a card deletion can be recorded and later sent through
 * the messenger.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Topics;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cards
{
    public class CardsCollectionViewModel : ViewModel, IHasInitializer<CardsCollectionViewModel.Params>, IHasTypedPayload
    {
        private readonly IMessenger messenger;
        private string tenant;
        private string listUrl;
        private string breakdownUrl;
        private Action<TopicCardDeletedMessage> afterDeletingCard;

        private readonly System.Reactive.Subjects.Subject<int> sliderState = new System.Reactive.Subjects.Subject<int>();
        /// <summary>
        /// Starts at -1 so the first assignment of any real position, such as 0, counts as a change
        /// and is emitted.
        /// </summary>
        private int currentSliderState = -1;

        public IObservable<int> SliderStateChanged => sliderState;

        public int CurrentSliderState
        {
            get => currentSliderState;
            set
            {
                // Only real changes are pushed: setting 2 twice in a row emits 2 once.
                if (currentSliderState != value)
                {
                    currentSliderState = value;
                    sliderState.OnNext(currentSliderState);
                }
            }
        }

        public void ChangeCurrentSliderStateTo(int state)
        {
            CurrentSliderState = state;
        }

        public Action<TopicCardDeletedMessage> AfterDeletingCard
        {
            get => afterDeletingCard;
            set => this.SetAndRaiseIfChanged(ref afterDeletingCard, value);
        }

        public IPayload GetPayload()
        {
            return new Payload { Filter = Filter };
        }

        public void SetPayload(IPayload payload)
        {
            // The cast throws for any payload type other than this class's own. Load reuses the
            // saved filter instead of fetching the breakdown, but only when a breakdown URL is
            // set.
            state = (Payload)payload;
        }

        public void ReloadSlider()
        {
            LoadSlides.ExecuteIfNotRunning();
        }

        private Payload state;
        private CardSlides slider;

        public CardsCollectionViewModel(IApiService api, IMessenger messenger)
        {
            tenant = Tenant.Current.Id;
            this.messenger = messenger;
            LoadSlides = new AsyncOperation(async ct =>
            {
                // Clearing first lets the view drop the old slides while the request runs; if the
                // request fails, Slides stays null.
                Slides = null;
                // Uses the private lookup filter, which UpdateFilter fills from Filter; without a
                // breakdown URL it stays the default instance.
                CardList list = await api.Cards.List(listUrl, filter, ct);
                Slides = new CardSlides(list)
                {
                    Tenant = tenant
                };
            });
            Load = new AsyncOperation(async ct =>
            {
                // Guards against a second run once loading has completed, in addition to the check
                // in OnStart.
                if (IsLoaded)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(breakdownUrl))
                {
                    if (state?.Filter == null)
                    {
                        ContentBreakdown breakdown = await api.Misc.GetContentBreakdown(breakdownUrl, ct);
                        // Filter exists here because Initialize created it for the same non-empty
                        // breakdown URL.
                        Filter.Set(breakdown);
                    }
                    else
                    {
                        // The restored instance replaces the one from Initialize, so the selection
                        // handler below is attached to the restored one.
                        Filter = state.Filter;
                    }

                    Filter.BreakdownSelection.Changed += OnSelectionChange;
                    UpdateFilter();
                }
                
                LoadSlides.ExecuteIfNotRunning();
                IsLoaded = true;
                // IsLoaded has a plain auto-property setter, so the change is announced by hand.
                OnPropertyChanged("IsLoaded");
                await System.Threading.Tasks.Task.CompletedTask;
            });
        }

        private ContentBreakdownFilter filter = new();
        
        public bool IsLoaded { get; private set; }
        public IAsyncOperation Load { get; }
        public BreakdownFilter Filter { get; private set; }
        public bool WithBreakdown => Filter != null;
        public CardSlides Slides
        {
            get => slider;
            private set => this.SetAndRaiseIfChanged(ref slider, value);
        }

        public IAsyncOperation LoadSlides { get; private set; }
        public TopicCardDeletedMessage CardHasBeenDeleted { get; private set; }
        
        public void Initialize(Params parameters)
        {
            // ListingUrl is required, while BreakdownUrl may be null and decides whether a
            // breakdown filter exists at all.
            listUrl = parameters.Cards.ListingUrl.ToString();
            breakdownUrl = parameters.Cards.BreakdownUrl?.ToString();
            if (!string.IsNullOrEmpty(breakdownUrl))
            {
                Filter = new BreakdownFilter(ProgressColors.Topic);
            }
        }

        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }

        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        private void OnSelectionChange(object sender, EventArgs args)
        {
            UpdateFilter();
            // Copies the new selection into the lookup before reloading, so the list request uses
            // it.
            LoadSlides.ReExecute();
        }

        private void UpdateFilter()
        {
            if (filter == null)
            {
                filter = new ContentBreakdownFilter();
            }
            
            filter.FillFrom(Filter);
        }
        
        public void SetAfterDeletingCardAction(Action action)
        {
            // The stored callback records a fresh copy of the deleted card's ids and then runs the
            // given action; nothing is sent until SendCardHasBeenDeletedMessage is called.
            AfterDeletingCard = Weak.Action1<CardsCollectionViewModel, TopicCardDeletedMessage>(
                this, (me, data) =>
                {
                    CardHasBeenDeleted = new TopicCardDeletedMessage
                    {
                        CardId = data.CardId,
                        TopicId = data.TopicId
                    };
                    action?.Invoke();
                });
        }

        public void SendCardHasBeenDeletedMessage()
        {
            // Does nothing when no deletion has been recorded yet.
            if (CardHasBeenDeleted != null)
            {
                messenger.Send(CardHasBeenDeleted);
            }
        }

        private class Payload : IPayload
        {
            public BreakdownFilter Filter { get; set; }
        }

        public class Params
        {
            public CardsCollection Cards { get; set; }
        }
    }
}
