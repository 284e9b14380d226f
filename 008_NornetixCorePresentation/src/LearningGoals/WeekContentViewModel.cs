/*
 * Lists one week's topics for a subspecialty, loaded page by page from ILearningGoalsService.
 * Initialize must run before OnStart, because the paged collection's loader reads the stored
 * parameters only when a load begins; OnStart just triggers the first load if needed. Picking a
 * topic navigates to it, and Close uses the modal handle when one is set.
 */
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.LearningGoals;

public class WeekContentViewModel : ReactiveViewModel, IScreen, IHasInitializer<WeekContentViewModel.Params>, IModalViewModel
{
    private readonly INavigationService navigation;
    private readonly ILearningGoalsService learningGoalsService;
    private readonly InfiniteCollectionEx<TopicCard>? weekTopicsContent;
    private Params parameters = null!;

    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }

    public ICommand Close { get; }
    public IRelayCommand<TopicCard> ShowTopic { get; set; }
    public InfiniteCollectionEx<TopicCard> WeekTopicsContent => weekTopicsContent ?? throw new InvalidOperationException();
    public string? Title { get; private set; }

    public WeekContentViewModel(INavigationService navigation, ILearningGoalsService learningGoalsService)
    {
        this.navigation = navigation;
        this.learningGoalsService = learningGoalsService;

        Close = new RelayCommand(CloseModel);
        ShowTopic = new RelayCommand<TopicCard>(topic => { navigation.ShowTopic(new ObjectLink(topic.TopicId, topic.Title)); });

        // The lambda reads parameters when a page is requested, not here, so Initialize can follow
        // construction; SubspecialtyId is passed on as a string.
        weekTopicsContent = InfiniteCollection.PagedEx<TopicCard>(
                               async (options, ct) => await LoadWeekTopicsContent(parameters.WeekNumber, parameters.SubspecialtyId.ToString(), options, ct),
                               8);
    }

    public void Initialize(Params parameters)
    {
        this.parameters = parameters;
        // Line breaks become spaces, so "Week\n3" shows as "Week 3"; a null title stays null.
        Title = parameters.Title?.Replace('\n', ' ');
    }

    public void Initialize(object parameters)
    {
        // Untyped entry point; a value that is not a Params throws InvalidCastException.
        Initialize((Params)parameters);
    }

    protected override void OnStart()
    {
        weekTopicsContent!.TriggerLoadingIfNeeded();
    }

    private async Task<TakeResult<TopicCard>> LoadWeekTopicsContent(int weekNumber, string subspecialtyId, TakeOptions options, CancellationToken ct)
    {
        return await learningGoalsService.LoadWeekTopicsContentAsync(weekNumber, subspecialtyId, options, ct);
    }

    private void CloseModel()
    {
        // Without a modal handle, closing falls back to navigating back.
        if (ModalHandle == null)
        {
            navigation.Back();
        }
        else
        {
            ModalHandle.Close();
        }
    }

    public class Params
    {
        public required int SubspecialtyId { get; init; }
        public required int WeekNumber { get; init; }
        public string? Title { get; init; }
    }
}
