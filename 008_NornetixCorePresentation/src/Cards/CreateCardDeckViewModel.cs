/*
 * Form for creating a card deck from a lookup passed at initialization. The user picks a deck name
 * and a card count, and the create command posts that definition for the current tenant, then
 * opens the new deck. Failures are passed to the exception handler through WhenBecomeActive rather
 * than at once. Reset only navigates back.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Cards.Lookup;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Cards;

public class CreateCardDeckViewModel : ViewModel, IScreen, ITrackable, ITitleProvider, IHasInitializer<CreateCardDeckViewModel.Params>
{
	public class Params
	{
		public int AvailableCardsCount { get; set; }

		public FlashCardLookup CardsLookup { get; set; }
	}

	private readonly IApiService _api;

	private readonly INavigationService _navigation;

	private FlashCardLookup lookup;

	private int numberOfCards;

	private string deckName;

	/// <summary>
	/// Fifty choices, each index times five: 5, 10, 15 up to 250.
	/// </summary>
	public int[] NumberOfCardsOptions { get; } = Enumerable.Range(1, 50).Select((int i) => i * 5).ToArray();


	public string Title => "Create Card Deck";

	public int NumberOfCards
	{
		get
		{
			return numberOfCards;
		}
		set
		{
			this.SetAndRaiseIfChanged(ref numberOfCards, value, "NumberOfCards");
		}
	}

	public string DeckName
	{
		get
		{
			return deckName;
		}
		set
		{
			this.SetAndRaiseIfChanged(ref deckName, value, "DeckName");
		}
	}

	public int TotalCardsAvailable { get; private set; }

	public IAsyncRelayCommand Create { get; }

	public ICommand Reset { get; }

	public CreateCardDeckViewModel(IApiService api, INavigationService navigation)
	{
		_api = api;
		_navigation = navigation;
		// Create is enabled only when initialization reported at least one available card.
		Create = new AsyncRelayCommand(ExecuteCreate, CanExecuteCreate);
		Reset = new RelayCommand(ExecuteReset);
		// Starts at 25, which is one of the offered options.
		NumberOfCards = 25;
	}

	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.CardsCreateCardDeckStep2
		};
	}

	public void Initialize(Params parameters)
	{
		lookup = parameters.CardsLookup;
		TotalCardsAvailable = parameters.AvailableCardsCount;
	}

	public void Initialize(object parameters)
	{
		Initialize((Params)parameters);
	}

	private async Task ExecuteCreate()
	{
		CardSetDefinition definition = new CardSetDefinition
		{
			Title = DeckName ?? string.Empty,
			NumberOfCards = NumberOfCards,
			CardsLookup = lookup
		};
		Nornetix.Core.Data.Common.ObjectLink deck = null;
		try
		{
			deck = await _api.Cards.CreateCardSet(Nornetix.Core.BusinessLogic.Tenant.Current.Id, definition, CancellationToken.None);
		}
		catch (Exception ex)
		{
			Exception ex2 = ex;
			// Error handling is scheduled through WhenBecomeActive rather than run directly in the
			// catch block.
			WhenBecomeActive(delegate
			{
				ExceptionHandler.Handle(ex2, true);
			}, true);
		}
		// deck stays null after a failure, so navigation happens only on success.
		if (deck != null)
		{
			WhenBecomeActive(delegate
			{
				_navigation.Put<CardDeckViewModel>(CardDeckViewModel.Params.Deck(deck));
			}, false);
		}
	}

	private bool CanExecuteCreate()
	{
		return TotalCardsAvailable > 0;
	}

	private void ExecuteReset()
	{
		_navigation.Back();
	}
}
