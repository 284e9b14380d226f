/*
 * Lists the items taken in one learning session, page by page, and lets each one open its question
 * or flashcard. Initialize must set the session id before OnStart triggers the first page load,
 * because the loader reads id on each fetch. BuildItem maps each server item to an Item whose Open
 * action depends on its type.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.BusinessLogic;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class SessionReviewViewModel : ViewModel, ITitleProvider, IHasInitializer<SessionReviewViewModel.Parameters>, ITrackable
{
    private readonly INavigationService navigation;

    private string tenant;
    private string id;

    public SessionReviewViewModel(IApiService api, INavigationService navigation)
    {
        this.navigation = navigation;

        tenant = Nornetix.Core.BusinessLogic.Tenant.Current.Id;

        // Pages hold 20 items, and each fetched page is converted item by item through BuildItem.
        Items = InfiniteCollection.PagedEx<Item>(async (options, ct) =>
            TakeResult.ConvertTakeResult(
                await api.LearningSessions.GetTakenItems(tenant, id, options, ct).ConfigureAwait(false),
                BuildItem), 20, true);
    }

    public string Title => "Symera AI";

    public InfiniteCollectionEx<Item> Items { get; }

    public Screen GetScreenInfo() =>
        new(AnalyticsResources.SymeraSessionReview);

    public void Initialize(Parameters parameters)
    {
        id = parameters.Id;
    }

    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }

    protected override void OnStart()
    {
        Items.TriggerLoadingIfNeeded();
    }

    private Item BuildItem(TakenSessionItem data)
    {
        // Questions open by id with a title such as "QID 42: Cardiology", which ends after the
        // colon when Topic is null. Flashcards open by card id, and any other type gets an empty
        // action, so Open is never null.
        var item = new Item
        {
            Id = data.Id.ToString(),
            Type = data.Type,
            Specialty = data.Specialty,
            Topic = data.Topic,
            Stem = data.Stem,
            Open = data.Type switch
            {
                ItemType.Question => () => navigation.ShowQuestion(new ObjectLink
                {
                    Id = data.Id,
                    Title = $"QID {data.Id}: {data.Topic?.Title}",
                }),
                ItemType.FlashCard => () => navigation.ShowCard(data.Id),
                _ => () => { }
            }
        };

        return item;
    }
    
    public class Parameters
    {
        public string? Id { get; set; }
    }

    /// <summary>
    /// One row for a taken item; Open runs the navigation chosen in BuildItem.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Holds the numeric item id converted to a string.
        /// </summary>
        public string Id { get; init; }
        public ItemType Type { get; init; }
        public ObjectLink? Specialty { get; init; }
        public ObjectLink? Topic { get; init; }
        public string Stem { get; init; }
        public Action Open { get; init; }
    }
}
