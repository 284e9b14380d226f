/*
 * Fetches the current user's card-mastery data for the current tenant and shows it as summary
 * figures plus a filterable list of decks. Load fetches only while no data is held and then sets
 * Ready; Refresh always fetches again. Both rebuild the figures and the deck records. All decks
 * stay in the records list, and UpdateCollection copies a filtered view into the observable Items
 * each time HideCompleted changes. The deck commands either open an existing card set or ask the
 * API to build one from a variant URL, then push the deck screen once this screen is active.
 */
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Input;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Microsoft.Toolkit.Mvvm.Input;
using DataSection = Nornetix.Core.Data.Cards.CardMasterSection;
using DataItem = Nornetix.Core.Data.Cards.CardMasterItem;
using DataStatistic = Nornetix.Core.Data.Cards.CardsStatistic;
using DataCardMasterData = Nornetix.Core.Data.Cards.CardMasterData;
using ItemColor = Nornetix.CrossCutting.Colors.Color;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Cards.DeckMaster;
using Tenant = BusinessLogic.Tenant;


/// <summary>
/// Decks point to one shared Section per id, whose colour is parsed from the section's hex string.
/// </summary>
public class Section
{
	public int Id { get; init; }

	public string Title { get; init; }

	public ItemColor Color { get; init; }
}

/// <summary>
/// Completed is true exactly when CompletedOn has a value; LoadDecks builds the four commands.
/// </summary>
public class Item
{
	public Section Section { get; init; }

	public string Title { get; init; }

	public string Code { get; init; }

	public int NumberOfCards { get; init; }

	public int MasteryPercent { get; init; }

	public DateTime? CompletedOn { get; init; }

	public bool Completed => this.CompletedOn.HasValue;

	public int NewCardsCount { get; init; }

	public int DueCardsCount { get; init; }

	public int FutureCardsCount { get; init; }

	public ICommand Retake { get; init; }

	public ICommand TakeNewAndDue { get; init; }

	public ICommand TakeNew { get; init; }

	public ICommand TakeDue { get; init; }
}

public class DeckMasterViewModel: ViewModel, ITitleProvider, IScreen, ITrackable
{
	private readonly IApiService api;
	private readonly INavigationService navigation;
	/// <summary>
	/// Holds every deck from the last fetch; items holds only the ones that pass Filter.
	/// </summary>
	private List<Item> records = new();
	private readonly ObservableCollectionEx<Item> items = new ObservableCollectionEx<Item>();
	/// <summary>
	/// A non-null value means a fetch has succeeded, so OnStart and Load skip fetching again.
	/// </summary>
	private DataCardMasterData data;
	private string tenant;
	private string userId;
	private bool busy;
	private bool hideCompleted;

	public DeckMasterViewModel(IApiService api, INavigationService navigation)
	{
		this.api = api;
		this.navigation = navigation;
		// Tenant and user are read once here, and every later Load or Refresh reuses them.
		this.tenant = Tenant.Current.Id;
		this.userId = Session.GetCurrentUser().Id;

		this.Load = new AsyncOperation(async ct =>
		{
			if (this.data != null)
				return;
			var data = await api.Cards.GetCardMasterData(tenant, userId, ct);
			this.data = data;
			this.LoadStatistic(this.data.Statistic);
			this.LoadDecks(this.data);
			// Ready has a private auto setter, so the change is raised by hand.
			this.Ready = true;
			this.OnPropertyChanged(nameof(this.Ready));
		});

		this.Refresh = new AsyncOperation(async ct =>
		{
			var data = await api.Cards.GetCardMasterData(tenant, userId, ct);
			this.data = data;
			this.LoadStatistic(this.data.Statistic);
			this.LoadDecks(this.data);
		});

		this.Items = new ReadOnlyObservableCollection<Item>(this.items);
		this.ObserveProperty(model => model.HideCompleted, false).Subscribe(_ => this.UpdateCollection());
	}

	public string Title => "Personal DeckMaster";

	public IAsyncOperation Load { get; }

	public IAsyncOperation Refresh { get; }

	public bool Ready { get; private set; }

	public bool Busy
	{
		get => this.busy;
		private set => this.SetAndRaiseIfChanged(ref this.busy, value);
	}

	public CardsStatistic Statistic { get; private set; }

	public ReadOnlyObservableCollection<Item> Items { get; private set; }

	public bool HideCompleted
	{
		get => this.hideCompleted;
		set => this.SetAndRaiseIfChanged(ref this.hideCompleted, value);
	}

	protected override void OnStart()
	{
		// Starts a fetch only while no data is held.
		if (this.data == null)
			this.Load.ExecuteIfNotRunning();
	}
		
	private void LoadStatistic(DataStatistic data)
	{
		var cardsTotal = data.CardsTotal;
		var cardsTaken = data.CardsTaken;

		// PercentTaken example: 37 of 120 cards gives 30.83, which rounds to 31. A total of zero
		// gives 0 rather than dividing by zero. With AwayFromZero, an AverageMastery of 72.5
		// rounds to 73.
		this.Statistic = new CardsStatistic
		{
			PercentTaken = cardsTotal > 0 ? (int)Math.Round(100f * cardsTaken / cardsTotal) : 0,
			AverageMastery = (int)Math.Round(data.AverageMastery, MidpointRounding.AwayFromZero),
			CardsTaken = cardsTaken,
			CardsPending = cardsTotal - cardsTaken,
		};
		this.OnPropertyChanged(nameof(this.Statistic));
	}

	private void LoadDecks(DataCardMasterData data)
	{
		// ToDictionary throws if two sections share an id. The lookup below throws if an item
		// names a section that is not in this list.
		var sectionMap = data.Sections
			.Select(section => new Section
			{
				Id = section.Id,
				Title = section.Title,
				Color = ItemColor.FromHexString(section.Color), 
			})
			.ToDictionary(section => section.Id, section => section);

		// The title falls back to the code when it is empty. Retake opens the existing card set
		// directly and is enabled only when there is no new-and-due variant URL.
		var decks = data.Items.Select(item => new Item
		{
			Section = sectionMap[item.Section],
			Title = !string.IsNullOrEmpty(item.CardSet.Title) ? item.CardSet.Title : item.CardSet.Code,
			Code = item.CardSet.Code,
			NumberOfCards = item.CardSet.CardsCount,
			MasteryPercent = item.AverageMastery,
			CompletedOn = item.CompletedOn,
			NewCardsCount = item.NewCardsCount,
			DueCardsCount = item.DueCardsCount,
			FutureCardsCount = item.FutureCardsCount,
			TakeNewAndDue = this.TakeVariantCommand(item.NewAndDueCardsVariantUrl),
			TakeNew = this.TakeVariantCommand(item.NewCardsVariantUrl),
			TakeDue = this.TakeVariantCommand(item.DueCardsVariantUrl),
			Retake = new RelayCommand(
				execute: () => this.OpenDeck(new ObjectLink(item.CardSet.Id.ToString(), item.CardSet.Title)),
				canExecute: () => item.NewAndDueCardsVariantUrl == null)
		});

		// The lazy Select query runs once here, and its results replace the previous records.
		this.records.Clear();
		this.records.AddRange(decks);
		this.UpdateCollection();
	}

	private void UpdateCollection()
	{
		this.items.Set(this.Filter(this.records));
	}

	private IEnumerable<Item> Filter(IEnumerable<Item> source)
	{
		if (this.HideCompleted)
			return source.Where(item => !item.Completed);
		return source;
	}

	/// <summary>
	/// The command is disabled when the variant URL is null.
	/// </summary>
	private ICommand TakeVariantCommand(Uri variantUrl)
	{
		return new RelayCommand(
			execute: () => this.CreateAndOpen(variantUrl), 
			canExecute: () => variantUrl != null);
	}

	/// <summary>
	/// Any error is caught and passed to ExceptionHandler, and Busy is cleared in finally. After a
	/// failure the link stays null, so nothing opens. The deck screen opens once, when this screen
	/// is active.
	/// </summary>
	private async void CreateAndOpen(Uri url)
	{
		ObjectLink link = null;

		this.Busy = true;
		try
		{
			link = await this.api.Cards.CreateCardSet(url, CancellationToken.None);
		}
		catch (Exception error)
		{
			ExceptionHandler.Handle(error, this.IsActive);
		}
		finally
		{
			this.Busy = false;
		}

		if (link != null)
		{
			this.WhenBecomeActive(() => this.OpenDeck(link), runOnce: true);
		}
	}

	/// <summary>
	/// Pushes the deck screen onto the navigation stack.
	/// </summary>
	private void OpenDeck(ObjectLink cardSet)
	{
		var parameters = CardDeckViewModel.Params.Deck(cardSet);

		this.navigation.Push<CardDeckViewModel>(parameters);
	}

	/// <summary>
	/// Gives analytics the DeckMaster screen name.
	/// </summary>
	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = AnalyticsResources.CardsDeckMaster
		};
	}
}
