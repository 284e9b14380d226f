/*
 * Shows the results of one card set take. Initialize stores the take id and a provisional title.
 * OnStart runs Load, which fetches the take for the current tenant, turns each record into a
 * numbered CardItem and replaces the title with the card set's own. Each item carries commands to
 * open a breadcrumb entry's topic or to reopen the deck at that card. Once data is set, both
 * OnStart and Load skip fetching, so returning to the screen keeps the loaded results.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Cards
{
    public class CardDeckTakeResultsViewModel : ViewModel, IHasInitializer<CardDeckTakeResultsViewModel.Params>, IHasInitializer, ITitleProvider, IScreen, ITrackable
    {
        private readonly INavigationService navigation;
        /// <summary>
        /// Read once from Tenant.Current when the view model is built, so every load by this
        /// instance uses that tenant.
        /// </summary>
        private string tenant;
        private int id;
        /// <summary>
        /// Stays null until a load succeeds, and serves as the loaded flag; Review relies on it for
        /// the card set.
        /// </summary>
        private CardSetTake data;
        private ObservableCollectionEx<CardItem> cards = new ObservableCollectionEx<CardItem>();

        public CardDeckTakeResultsViewModel(INavigationService navigation, IApiService api)
        {
            tenant = Tenant.Current.Id;
            this.navigation = navigation;
            Load = new AsyncOperation(async ct =>
            {
                if (data is not null)
                {
                    return;
                }

                data = await api.Cards.GetCardSetTake(tenant, id, ct);
                // Number is one-based while Review keeps the zero-based index: the third record
                // shows 3 and reviews card 2.
                cards.Set(data.Records.Select((record, index) => new CardItem
                {
                    Number = index + 1,
                    Breadcrumb = record.Breadcrumb.Select(b => b.Title).ToArray(),
                    Question = record.Question,
                    Mastery = record.Mastery,
                    NavigateToBreadcrumbEntryAt = Breadcrumb.CreateNavigateCommand(() => record.Breadcrumb, navigation),
                    Review = new RelayCommand(() => Review(index))
                }));
                Title = data.CardSet.Title;
                // Title has a plain private setter, so the change is announced by hand.
                OnPropertyChanged(nameof(Title));
            });
            // Read-only view over the private collection; the cards.Set call in Load shows up
            // through it.
            Cards = new ReadOnlyObservableCollection<CardItem>(cards);
        }

        public string Title { get; private set; }

        public ReadOnlyObservableCollection<CardItem> Cards { get; private set; }

        public IAsyncOperation Load { get; private set; }

        public void Initialize(Params parameters)
        {
            id = parameters.Id;
            // Shown until Load replaces it with the card set title.
            Title = parameters.Title;
        }

        public void Initialize(object parameters)
        {
            // A parameter of any other type makes the cast throw.
            Initialize((Params)parameters);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (data is null)
            {
                Load.ExecuteIfNotRunning(false);
            }
        }

        private void Review(int cardIndex)
        {
            // Opens the deck at the chosen card; it is only reachable from items built after data
            // was loaded.
            navigation.Put<CardDeckViewModel>(CardDeckViewModel.Params.DeckCard(data.CardSet, cardIndex));
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = AnalyticsResources.CardsDeckTakeResult };
        }

        public class Params
        {
            public int Id { get; set; }

            public string Title { get; set; }
        }

        public class CardItem
        {
            public int Number { get; init; }

            public IList<string> Breadcrumb { get; init; }

            public string Question { get; init; }

            public int Mastery { get; init; }

            public IRelayCommand<int> NavigateToBreadcrumbEntryAt { get; init; }

            public IRelayCommand Review { get; init; }
        }
    }
}
