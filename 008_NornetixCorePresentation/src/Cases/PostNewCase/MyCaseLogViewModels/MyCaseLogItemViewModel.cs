/*
 * Wraps one owned case as a list row with a main status area and grouped detail cells. The
 * caller's CompositeDisposable is handed to every child view model, so all of them share one
 * subscription container. Details is an iterator, so it is built anew each time it is enumerated
 * and yields three rows. ShowCaseDetails navigates to the case screen using the stored Id.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.CrossCutting;
using Category = Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels.Category;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class MyCaseLogItemViewModel : IMainWithDetailsViewModel
{
    public MyCaseLogItemViewModel(
        CaseListItemInfo data,
        CompositeDisposable subscriptions,
        INavigationService? navigationService = null)
    {
        Data = data;
        this.subscriptions = subscriptions;
        // A navigation service passed in explicitly is used as is; when null is passed,
        // SelfOrResolve supplies the instance, because the field is non-nullable.
        this.navigationService = navigationService.SelfOrResolve();
        // Id comes from the case Guid and is later used to build the navigation link.
        Id = data.Guid;
        StatusViewModel = new MainStatusViewModel(data, subscriptions);
    }

    private readonly CompositeDisposable subscriptions;

    private readonly INavigationService navigationService;
        
    public MainStatusViewModel StatusViewModel { get; }

    public IAreaViewModel Main => StatusViewModel;

    public CaseListItemInfo Data { get; }

    /// <summary>
    /// Each enumeration creates fresh DetailedCategoryViewModel instances, and each one receives
    /// the same shared subscriptions container. Every cell pairs a display string with a selector
    /// that reads the same field from the case data.
    /// </summary>
    public IEnumerable<IEnumerable<IAreaViewModel>> Details
    {
        get
        {
            // First row holds privacy, state, creation date and post-operation image count. The
            // date uses ToShortDateString, so its text follows the current culture.
            yield return new[]
            {
                new DetailedCategoryViewModel(
                    Category.Privacy,
                    Data.SharingStatus.ToString(),
                    x => x.SharingStatus,
                    subscriptions),
                new DetailedCategoryViewModel(
                    Category.State,
                    new FormattedStatus(Data.CaseStatus).ToString(),
                    x => x.CaseStatus,
                    subscriptions),
                new DetailedCategoryViewModel(
                    Category.Date,
                    Data.CreatedAt.ToShortDateString(),
                    x => x.CreatedAt,
                    subscriptions),
                new DetailedCategoryViewModel(
                    Category.Postop, 
                    Data.PostOperationalImages.ToString(), 
                    x => x.PostOperationalImages,
                    subscriptions)
            };

            // Second row holds the engagement counts, each converted to its string form.
            yield return new[]
            {
                new DetailedCategoryViewModel(Category.Comments, Data.Comments.ToString(), x => x.Comments, subscriptions),
                new DetailedCategoryViewModel(Category.Votes, Data.Votes.ToString(), x => x.Votes, subscriptions),
                new DetailedCategoryViewModel(Category.Articles, Data.Articles.ToString(), x => x.Articles, subscriptions),
                new DetailedCategoryViewModel(Category.Videos, Data.Videos.ToString(), x => x.Videos, subscriptions)
            };

            // Third row has a single cell: its category is derived from the subspecialty id and
            // its text is the topic title.
            yield return new[]
            {
                new DetailedCategoryViewModel(
                    Category.Topic(Data.SubspecialtyId),
                    Data.TopicTitle,
                    x => x.TopicTitle,
                    subscriptions)
            };
        }
    }

    public string Id { get; }

    public void ShowCaseDetails()
    {
        // Builds the link from Id with an empty second part. The case is flagged as owned by the
        // current user because this screen lists only cases fetched as owned cases.
        navigationService.Push<CaseViewModel>(
            new CaseViewModel.Parameters
            {
                Link = new(Id, string.Empty),
                IsOwnedByCurrentUser = true
            });
    }
}
