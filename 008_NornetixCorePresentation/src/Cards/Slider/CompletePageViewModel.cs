/*
 * Final slider page: when a deck take is known, the complete command marks that take done for the
 * tenant and then opens its results with the deck title. Errors go to the exception handler and
 * stop the navigation.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using System.Threading.Tasks;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Cards.Slider;

public class CompletePageViewModel : ViewModel, IScreen, ITrackable
{
	private IApiService api;

	private readonly INavigationService navigation;

	public string Tenant { get; internal set; }

	public Nornetix.Core.Data.Cards.CardSet Deck { get; internal set; }

	public Nornetix.Core.Data.Common.ObjectLink DeckTake { get; internal set; }

	/// <summary>
	/// False for slides built from a plain card list, which carry no deck.
	/// </summary>
	public bool Completable => Deck != null;

	public IAsyncRelayCommand Complete { get; }

	public CompletePageViewModel(IApiService api, INavigationService navigation)
	{
		this.api = api;
		this.navigation = navigation;
		Complete = new AsyncRelayCommand(ExecuteComplete);
	}

	private async Task ExecuteComplete()
	{
		if (DeckTake == null)
		{
			// Without a take there is nothing to complete, so the command does nothing.
			return;
		}
		try
		{
			// The take id must be a numeric string.
			await api.Cards.CompleteCardSetTake(Tenant, int.Parse(DeckTake.Id), default(System.Threading.CancellationToken));
		}
		catch (Exception exceptionToBeHandled)
		{
			ExceptionHandler.Handle(exceptionToBeHandled, IsActive);
			return;
		}
		navigation.Put<CardDeckTakeResultsViewModel>(new CardDeckTakeResultsViewModel.Params
		{
			Id = int.Parse(DeckTake.Id),
			Title = Deck.Title
		});
	}

	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.CardsSliderCompleteDeck
		};
	}
}
