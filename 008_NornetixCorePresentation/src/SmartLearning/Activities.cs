/*
 * Holds the figures for one group of smart-learning activities and builds the operations that
 * start its scheduled items. The figures come from an ActivityInfo, read either as questions or as
 * cards. UpdateQuestions and UpdateCards fill the same counters and store the start and repeat
 * links. The two static Take methods read those links when they run, so they act on whatever the
 * last update stored. Only UpdatedAt and Loading raise change notifications, and MarkUpdated
 * stamps the current UTC time to signal fresh data.
 */
using System;
using System.Windows.Input;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank.TestExecution;

namespace Nornetix.Core.Presentation.SmartLearning;

public class Activities : ObservableObject
{
    /// <summary>
    /// The untouched name is kept so each update can rebuild Title with the current count. Until
    /// the first update, Title is the bare name.
    /// </summary>
    public Activities(string name) 
    {
        this.name = name;
        this.Title = name;
    }

    public DateTime UpdatedAt
    {
        get => updatedAt;
        internal set => this.SetAndRaiseIfChanged(ref updatedAt, value);
    }

    public bool Loading
    {
        get => loading;
        internal set => this.SetAndRaiseIfChanged(ref loading, value);
    }

    public string Title { get; internal set; }
    public int Count { get; internal set; }
    public int DoneCount { get; internal set; }
    public int DueCount { get; internal set; }
    /// <summary>
    /// These are structs, so each update replaces the whole set, and a copy read earlier does not
    /// see later values.
    /// </summary>
    public ContentCounts DoneContentCounts { get; internal set; }
    public ContentCounts DueContentCounts { get; internal set; }
    public int ScheduledItemsCount { get; internal set; }
    public int ItemsDueCount { get; internal set; }
    public int PercentCompleted { get; internal set; }
    public int AverageMastery { get; internal set; }

    public IAsyncOperation TakeScheduledItems { get; internal set; }
    public ICommand ViewActivities { get; internal set; }
    public ICommand ViewIncompleteActivities { get; internal set; }

    internal void MarkUpdated()
    {
        UpdatedAt = DateTime.UtcNow;
    }

    /// <summary>
    /// Uses the smart-test start and repeat links and the question counts. Due figures are
    /// scheduled minus completed, so 10 scheduled questions with 4 completed give ItemsDueCount 6.
    /// With name Review and 3 scheduled activities, Title becomes "Review (3)"; with 0 activities
    /// it is just the name.
    /// </summary>
    internal void UpdateQuestions(ActivityInfo source)
    {
        takeLink = source.SmartTestStartLink;
        retakeLink = source.SmartTestRepeatLink;

        Count = source.ScheduledActivitiesCount;
        DoneCount = source.CompletedActivitiesCount;
        DueCount = source.ScheduledActivitiesCount - source.CompletedActivitiesCount;
        ScheduledItemsCount = source.ScheduledQuestionsCount;
        ItemsDueCount = source.ScheduledQuestionsCount - source.CompletedQuestionsCount;
        PercentCompleted = source.Completion;
        AverageMastery = source.Progress;
        Title = Count > 0 ? $"{name} ({Count})" : name;

        UpdateDoneDueContentCounts(source);
    }

    /// <summary>
    /// Derives the figures the same way as UpdateQuestions but from the card links and card counts.
    /// Whichever of the two ran last decides which links the take operations use.
    /// </summary>
    internal void UpdateCards(ActivityInfo source)
    {
        takeLink = source.TakeCardsLink;
        retakeLink = source.RetakeCardsLink;

        Count = source.ScheduledActivitiesCount;
        DoneCount = source.CompletedActivitiesCount;
        DueCount = source.ScheduledActivitiesCount - source.CompletedActivitiesCount;
        ScheduledItemsCount = source.ScheduledCardsCount;
        ItemsDueCount = source.ScheduledCardsCount - source.CompletedCardsCount;
        PercentCompleted = source.Completion;
        AverageMastery = source.Progress;
        Title = Count > 0 ? $"{name} ({Count})" : name;

        UpdateDoneDueContentCounts(source);
    }

    /// <summary>
    /// Figures for each content kind, each pairing a count with whether that kind is optional.
    /// </summary>
    public struct ContentCounts
    {
        public Item Cards { get; set; }
        public Item LearningCards { get; set; }
        public Item ReinforcementCards { get; set; }
        public Item Questions { get; set; }
        public Item LearningQuestions { get; set; }
        public Item ReinforcementQuestions { get; set; }
        public Item Articles { get; set; }
        public Item Videos { get; set; }
        public Item Cases { get; set; }
        public Item Exams { get; set; }
        
        public struct Item
        {
            public Item(int count, bool optional)
            {
                Count = count;
                Optional = optional;
            }

            public int Count { get; set; }
            public bool Optional { get; set; }

            /// <summary>
            /// Lets a (count, optional) tuple be assigned directly, as UpdateDoneDueContentCounts
            /// does. A bare int converts with Optional false, and an Item converts back to its
            /// Count.
            /// </summary>
            public static implicit operator Item((int, bool) value) =>
                new Item(value.Item1, value.Item2);
            
            public static implicit operator Item(int count) =>
                new Item(count, false);
            
            public static implicit operator int(Item item) =>
                item.Count;
        }
    }

    /// <summary>
    /// Done values are the completed counts. Due values for the plain kinds are scheduled minus
    /// completed, so 8 scheduled articles with 3 completed give 5. The learning and reinforcement
    /// kinds take their Due value as the source gives it.
    /// </summary>
    private void UpdateDoneDueContentCounts(ActivityInfo source)
    {
        this.DoneContentCounts = new ContentCounts
        {
            Cards = (source.CompletedCardsCount, source.CardsOptional),
            LearningCards = (source.LearningCards.Completed, source.LearningCards.Optional),
            ReinforcementCards = (source.ReinforcementCards.Completed, source.ReinforcementCards.Optional),
            Questions = (source.CompletedQuestionsCount, source.QuestionsOptional),
            LearningQuestions = (source.LearningQuestions.Completed, source.LearningQuestions.Optional),
            ReinforcementQuestions = (source.ReinforcementQuestions.Completed, source.ReinforcementQuestions.Optional),
            Articles = (source.CompletedArticlesCount, source.ArticlesOptional),
            Videos = (source.CompletedVideosCount, source.VideosOptional),
            Cases = (source.CompletedCasesCount, source.CasesOptional),
            Exams = (source.CompletedExamsCount, source.ExamsOptional)
        };

        this.DueContentCounts = new ContentCounts
        {
            Cards = (source.ScheduledCardsCount - source.CompletedCardsCount, source.CardsOptional),
            LearningCards = (source.LearningCards.Due, source.LearningCards.Optional),
            ReinforcementCards = (source.ReinforcementCards.Due, source.ReinforcementCards.Optional),
            Questions = (source.ScheduledQuestionsCount - source.CompletedQuestionsCount, source.QuestionsOptional),
            LearningQuestions = (source.LearningQuestions.Due, source.LearningQuestions.Optional),
            ReinforcementQuestions = (source.ReinforcementQuestions.Due, source.ReinforcementQuestions.Optional),
            Articles = (source.ScheduledArticlesCount - source.CompletedArticlesCount, source.ArticlesOptional),
            Videos = (source.ScheduledVideosCount - source.CompletedVideosCount, source.VideosOptional),
            Cases = (source.ScheduledCasesCount - source.CompletedCasesCount, source.CasesOptional),
            Exams = (source.ScheduledExamsCount - source.CompletedExamsCount, source.ExamsOptional)
        };
    }

    /// <summary>
    /// Builds an operation that starts a question test when run. It uses the take link while items
    /// are due and the repeat link otherwise, so with ItemsDueCount 0 the repeat link is used. A
    /// missing link ends the run silently.
    /// </summary>
    public static AsyncOperation TakeScheduledItemsAsQuestions(Activities activities)
    {
        return new(async (ct) => 
        {
            var link = activities.ItemsDueCount > 0 ? activities.takeLink : activities.retakeLink;

            if (link == null)
            {
                return;
            }

            var service = ObjectFactory.Instance.Get<IQBankService>();

            try
            {
                // The service returns a test key, and a running TestModel is created from it and
                // made active before the run screen is pushed with that key. Any failure goes to
                // ExceptionHandler, and then nothing is pushed.
                var key = await service.StartTestByLink(link.Href.ToString());
                
                var model = TestModel.Running(key);
                model.MakeActive();

                ObjectFactory.Instance.Get<INavigationService>().Push<TestRunViewModel>(model.Key);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        });
    }

    /// <summary>
    /// Chooses the link the same way as the question variant, but creates a card set from it and
    /// opens its deck.
    /// </summary>
    public static AsyncOperation TakeScheduledItemsAsCards(Activities activities)
    {
        return new(async (ct) => 
        {
            var link = activities.ItemsDueCount > 0 ? activities.takeLink : activities.retakeLink;

            if (link == null)
            {
                return;
            }

            // Stays null if creation fails, in which case the error is handled and no deck screen
            // opens.
            ObjectLink? deck = null;
            try
            {
                deck = await ObjectFactory.Instance.Get<IApiService>().Cards
                    .CreateCardSet(link.Href, ct);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);   
            }

            if (deck != null)
            {
                ObjectFactory.Instance.Get<INavigationService>()
                    .Push<CardDeckViewModel>(CardDeckViewModel.Params.Deck(deck));
            }
        });
    }

    private readonly string name;

    private DateTime updatedAt;

    private ResourceLink? takeLink;
    private ResourceLink? retakeLink;

    private bool loading;
}
