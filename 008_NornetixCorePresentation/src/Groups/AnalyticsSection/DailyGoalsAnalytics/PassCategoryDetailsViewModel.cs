/*
 * Holds the resident list of one pass category and narrows it by an activity filter. SetData,
 * Clear and SetFilter each store their input and call Refresh, which rebuilds the resident view
 * models and the average summary from the filtered residents. The send-message button opens a
 * dialog for every resident last given to SetData, not only the filtered ones.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class PassCategoryDetailsViewModel
{
    private readonly INavigationService navigation;
    private readonly CompositeDisposable subscriptions;
    /// <summary>
    /// Reused list that Refresh clears and refills, so Residents reflects the latest filter without
    /// a new collection being made.
    /// </summary>
    private readonly List<DailyGoalsResidentViewModel> allItems = new();

    private IEnumerable<DailyReadingResidentInfo> data;
    private ActivityFilter filter;

    public PassCategoryDetailsViewModel(
        PassCategory category,
        INavigationService navigation,
        CompositeDisposable subscriptions)
    {
        this.navigation = navigation;
        this.subscriptions = subscriptions;
        Category = category;
        Summary = new PassCategoryAverageReportViewModel(subscriptions);
        SendMessage = new TextButtonViewModelV2(
            "Send a Group Message",
            () =>
            {
                if (data is not null)
                    navigation.Present<SendMessageDialogViewModel>(
                        new SendMessageDialogViewModel.Parameters { UserIds = data.Select(x => x.ResidentId).ToArray() });
            },
            true,
            true);
    }


    public PassCategory Category { get; }
    public IEnumerable<DailyGoalsResidentViewModel> Residents => allItems;
    public PassCategoryAverageReportViewModel Summary { get; }
    public ITextButtonViewModelV2 SendMessage { get; }

    public void SetData(IEnumerable<DailyReadingResidentInfo> residents)
    {
        data = residents;
        Refresh();
    }

    public void Clear()
    {
        // Stores an empty list rather than null, so Refresh yields no residents and the send
        // button opens the dialog with an empty id list.
        data = new List<DailyReadingResidentInfo>();
        Refresh();
    }

    public void SetFilter(ActivityFilter filter)
    {
        this.filter = filter;
        Refresh();
    }

    private void Refresh()
    {
        // A resident is kept when any of its assigned categories equals the filter value. For
        // example, with Learn selected, a resident assigned only Reinforcement is dropped.
        var items = data.Where(x => x.AssignedCategories.Any(y => y == filter)).ToArray();

        allItems.Clear();
        allItems.AddRange(items.Select(info => new DailyGoalsResidentViewModel(info, navigation, subscriptions))
            .ToArray());

        Summary.Set(items);
    }
}
