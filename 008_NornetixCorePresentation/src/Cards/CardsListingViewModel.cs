/*
 * Paged list of cards loaded from a URL that is given at initialization, 50 per page. Each row is
 * built from an API item, with progress and tag properties whose writes go back through the
 * mastery and content services. At startup it subscribes to those services' change streams,
 * filtered to flashcards and moved onto the UI scheduler, so changes made elsewhere update rows
 * that are already loaded. The subscriptions are disposed when the screen is destroyed. Initialize
 * must run before the first page loads, because loading reads the URL.
 */
using Nornetix.Core.Infrastructure.Analytics;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Resources;
using ResourceLink = Nornetix.Core.Data.ResourceLink;

namespace Nornetix.Core.Presentation.Cards;

public class CardsListingViewModel : ViewModel, IHasInitializer<CardsListingViewModel.Params>, IScreen, ITrackable, ITitleProvider
{
	public class Params
	{
		public string Title { get; set; }

		public ResourceLink Source { get; set; }
	}

	private readonly IApiService api;

	private readonly INavigationService navigation;

	private readonly ISelfMasteryService mastery;

	private readonly IContentService content;

	/// <summary>
	/// Holds both change-stream subscriptions from OnStartup so that OnDestroy can release them
	/// together.
	/// </summary>
	private readonly CompositeDisposable subscriptions;

	/// <summary>
	/// Null when no source link was given; LoadCards then returns an empty result instead of
	/// calling the API.
	/// </summary>
	private string url;

	public string Title { get; private set; }

	public InfiniteCollectionEx<CardListItem> Cards { get; private set; }

	public CardsListingViewModel(IApiService api, INavigationService navigation, ISelfMasteryService mastery, IContentService content)
	{
		this.api = api;
		this.navigation = navigation;
		this.mastery = mastery;
		this.content = content;
		subscriptions = new CompositeDisposable();
		// Every page request goes to LoadCards with the collection's take options; 50 is the page
		// size.
		Cards = InfiniteCollection.PagedEx(LoadCards, 50);
	}

	public void Initialize(Params parameters)
	{
		Title = parameters.Title;
		url = parameters.Source?.Href.ToString();
	}

	public void Initialize(object parameters)
	{
		Initialize((Params)parameters);
	}

	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.CardsList
		};
	}

	public void ShowCard(CardListItem item)
	{
		// The link title uses the same "Card " plus id pattern as the card screen's fallback
		// title.
		navigation.ShowCard(new ObjectLink(item.Id, "Card " + item.Id));
	}

	protected override void OnStartup()
	{
		IDisposable item = (from x in mastery.Watch()
			where x.ItemType == ItemType.FlashCard
			select x).ObserveOn(Schedulers.UI).Subscribe(SyncCardProgress);
		IDisposable item2 = (from x in content.WatchTags()
			where x.ItemType == ItemType.FlashCard
			select x).ObserveOn(Schedulers.UI).Subscribe(SyncCardTag);
		subscriptions.Add(item);
		subscriptions.Add(item2);
	}

	protected override void OnStart()
	{
		// Leaves it to the collection to decide whether a page load is needed now.
		Cards.TriggerLoadingIfNeeded();
	}

	protected override void OnDestroy()
	{
		subscriptions.Dispose();
	}

	private async Task<TakeResult<CardListItem>> LoadCards(TakeOptions options, CancellationToken ct)
	{
		if (url == null)
		{
			return TakeResult.Empty<CardListItem>();
		}
		// ConfigureAwait(false) lets the conversion continue off the caller's context; BuildItem
		// maps each data item to a row.
		return (await api.Cards.List(url, options, ct).ConfigureAwait(continueOnCapturedContext: false)).ConvertTakeResult(BuildItem);
	}

	private CardListItem BuildItem(Nornetix.Core.Data.Cards.CardListItem data)
	{
		// Copied to a local so that both lambdas below capture only the int id, not the data
		// object.
		int id = data.Id;
		// Setting Progress or IsTagged on a row calls SetCardProgress or TagCard for this card id,
		// which forward the value to the mastery or content service.
		CardListItem cardListItem = new CardListItem
		{
			Id = data.Id.ToString(),
			Specialty = data.Specialty,
			Topic = data.Topic,
			Complexity = data.Complexity,
			Importance = data.Importance,
			Progress = new SelfProgressModel(new StandardProgressValueIterator(), (int v, CancellationToken c) => SetCardProgress(id, v, c)),
			IsTagged = new RemoteProperty<bool>((bool v, CancellationToken c) => TagCard(id, v, c))
		};
		CardListItem obj = cardListItem;
		DateTime? lastRepetitionDate = data.LastRepetitionDate;
		// Converted to local time before formatting, so a stored midnight UTC can show as the
		// previous day in a zone behind UTC.
		obj.LastRepetitionDate = lastRepetitionDate.HasValue ? lastRepetitionDate.GetValueOrDefault().ToLocalTime().ToString("MM/dd/yyyy") : null;
		cardListItem.ResponseSummary = data.ResponseSummary;
		// Seeds the row with the values the server returned.
		cardListItem.Progress.SetValue(data.Progress);
		cardListItem.IsTagged.SetValue(data.IsTagged);
		return cardListItem;
	}

	private Task SetCardProgress(int id, int value, CancellationToken ct)
	{
		return mastery.Save(id, ItemType.FlashCard, value, ct);
	}

	private Task TagCard(int id, bool isTagged, CancellationToken ct)
	{
		return content.SetTag(ItemType.FlashCard, id.ToString(), isTagged, ct);
	}

	private void SyncCardProgress(ItemProgress data)
	{
		string id = data.ItemId.ToString();
		// Row ids are strings, so the numeric item id is converted before matching; progress
		// events for cards not loaded yet are ignored through the null-conditional.
		Cards.Items.FirstOrDefault((CardListItem c) => c.Id == id)?.Progress.SetValue(data.Progress);
	}

	private void SyncCardTag(ItemTag data)
	{
		string id = data.ItemId;
		// Tag events already carry string ids, so no conversion is needed; ids with no loaded row
		// are ignored.
		Cards.Items.FirstOrDefault((CardListItem c) => c.Id == id)?.IsTagged.SetValue(data.IsTagged);
	}
}
