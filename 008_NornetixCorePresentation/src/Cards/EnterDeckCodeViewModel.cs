/*
 * Screen where the user types a deck code; the start command looks the code up for the current
 * tenant and opens the matching deck, and any failure goes to the exception handler through
 * WhenBecomeActive.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Cards;

public class EnterDeckCodeViewModel : ViewModel, IScreen, ITrackable, ITitleProvider
{
	private string deckCode;

	private ApiService _api;

	private readonly INavigationService _navigation;

	private AsyncRelayCommand _startCommand;

	public string Title => "Start Deck";

	public string DeckCode
	{
		get
		{
			return deckCode;
		}
		set
		{
			this.SetAndRaiseIfChanged(ref deckCode, value, "DeckCode");
			// Re-evaluates the start command after every change, so the button is enabled as soon
			// as text is typed.
			_startCommand.NotifyCanExecuteChanged();
		}
	}

	public IAsyncRelayCommand StartCommand => _startCommand;

	public EnterDeckCodeViewModel(ApiService api, INavigationService navigation)
	{
		_api = api;
		_navigation = navigation;
		_startCommand = new AsyncRelayCommand(ExecuteStartCommand, CanExecuteStartCommand);
	}

	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.CardsEnterDeckCode
		};
	}

	private async Task ExecuteStartCommand(CancellationToken ct)
	{
		ObjectLink deck = null;
		try
		{
			ObjectLink objectLink = await _api.Cards.FindCardSet(Nornetix.Core.BusinessLogic.Tenant.Current.Id, DeckCode, ct);
			deck = objectLink;
		}
		catch (Exception ex)
		{
			Exception ex2 = ex;
			WhenBecomeActive(delegate
			{
				ExceptionHandler.Handle(ex2, true);
			}, true);
		}
		// Navigation runs only when the lookup succeeded and returned a deck.
		if (deck != null)
		{
			WhenBecomeActive(delegate
			{
				_navigation.Put<CardDeckViewModel>(CardDeckViewModel.Params.Deck(deck));
			}, true);
		}
	}

	private bool CanExecuteStartCommand()
	{
		// False for null or empty text; any non-empty code, even whitespace, enables the command.
		return DeckCode?.Length > 0;
	}
}
