/*
 * Page source for the card slider, built either from a plain card list or from a deck and its
 * take. Pages 0 to count-1 are card pages created on demand, and one extra page after the last
 * card is a completion page. Card pages move the shared PageIndex forward when a response is made
 * or a card is tossed, and each PageIndex change also raises CardIndex and Position.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.SmartLearning;
using Nornetix.Core.Presentation.Topics;
using System;
using System.Collections.Generic;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Cards.Slider;

public class CardSlides : ObservableObject
{
	private INavigationService navigation;

	private readonly CardSet deck;

	private readonly ObjectLink deckTake;

	private readonly IList<int> cards;

	private int pageIndex;

	private bool hintsShown;

	public Action<TopicCardDeletedMessage> afterDeletingCard;

	public Action<TopicCardDeletedMessage> AfterDeletingCard
	{
		get
		{
			return afterDeletingCard;
		}
		set
		{
			this.SetAndRaiseIfChanged(ref afterDeletingCard, value, "AfterDeletingCard");
		}
	}

	public IList<int> Cards => cards;

	public string Tenant { get; internal set; }

	public StopWatch Stopwatch { get; internal set; }

	public int CardsCount => cards.Count;

	public int CardIndex
	{
		get
		{
			// Clamped so that the completion page reports the last card: with 10 cards, page 10
			// gives index 9.
			return Math.Min(PageIndex, cards.Count - 1);
		}
		set
		{
			PageIndex = value;
		}
	}

	public int PageCount
	{
		get
		{
			if (cards.Count <= 0)
			{
				return 0;
			}
			// One page per card plus the completion page; an empty list has no pages at all.
			return cards.Count + 1;
		}
	}

	public int PageIndex
	{
		get
		{
			return pageIndex;
		}
		set
		{
			if (this.SetAndRaiseIfChanged(ref pageIndex, value, "PageIndex"))
			{
				OnPropertyChanged("CardIndex");
				OnPropertyChanged("Position");
			}
		}
	}

	/// <summary>
	/// One-based for display: page 0 of 10 cards gives (1, 10).
	/// </summary>
	public (int Index, int TotalCount) Position => (Index: CardIndex + 1, TotalCount: cards.Count);

	public CardSlides(CardList list)
	{
		navigation = ObjectFactory.Instance.Get<INavigationService>();
		cards = list.Cards;
	}

	public CardSlides(CardSet deck, ObjectLink deckTake)
	{
		navigation = ObjectFactory.Instance.Get<INavigationService>();
		this.deck = deck;
		this.deckTake = deckTake;
		cards = deck.Cards;
	}

	public ViewModel GetPage(int pageIndex)
	{
		// Any index outside the card range, negative ones included, yields the completion page.
		if (pageIndex < 0 || pageIndex >= cards.Count)
		{
			return GetCompletePage();
		}
		return GetCardPage(pageIndex);
	}

	private CardPageViewModel GetCardPage(int pageIndex)
	{
		int cardId = cards[pageIndex];
		CardObject flashcard = ObjectFactory.Instance.Get<CardObject>();
		flashcard.Identity = new CardIdentity
		{
			Tenant = Tenant,
			CardId = cardId,
			CardSetId = deck?.Id
		};
		// Each handler captures this page's own index, so answering on page 3 always moves to page
		// 4.
		flashcard.OnResponseMade = delegate
		{
			PageIndex = pageIndex + 1;
		};
		flashcard.OnToss = delegate(bool tossed)
		{
			// A toss moves forward one page; an untoss sets the index back to this page.
			PageIndex = (tossed ? (pageIndex + 1) : pageIndex);
		};
		CardPageViewModel cardPageViewModel = ViewModelFactory.Instance.Create<CardPageViewModel>();
		cardPageViewModel.Flashcard = flashcard;
		cardPageViewModel.Position = (pageIndex, cards.Count);
		cardPageViewModel.GoToPage = new RelayCommand<int>(delegate(int index)
		{
			PageIndex = index;
		});
		if (Stopwatch != null)
		{
			cardPageViewModel.TrackTimeSpent(Stopwatch);
		}
		// Hints are shown only on the first page-0 card page created by this instance.
		if (pageIndex == 0 && !hintsShown)
		{
			cardPageViewModel.ShowHints = true;
			hintsShown = true;
		}
		return cardPageViewModel;
	}

	private CompletePageViewModel GetCompletePage()
	{
		CompletePageViewModel result = ViewModelFactory.Instance.Create<CompletePageViewModel>();
		result.Tenant = Tenant;
		// Null for list-based slides, which leaves the completion page not completable.
		result.Deck = deck;
		result.DeckTake = deckTake;
		return result;
	}
}
