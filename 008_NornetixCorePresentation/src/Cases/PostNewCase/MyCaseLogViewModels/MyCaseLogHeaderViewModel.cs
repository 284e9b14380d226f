/*
 * Builds the sortable column headers for the case log. It creates a title box, a status box and
 * one box per detail cell, and collects them all in one list. Only one header sorts at a time:
 * choosing a direction on one header clears the others. Sorting can also be set by category, or
 * the current directions can be applied again to the source.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using static System.Linq.Enumerable;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class MyCaseLogHeaderViewModel : IMainWithDetailsViewModel
{
    private readonly CompositeEnumerable<SortingBoxViewModel> all;

    public MyCaseLogHeaderViewModel(InfiniteCollectionEx<MyCaseLogItemViewModel> source, CompositeDisposable subscriptions)
    {
        // This row is built from an empty CaseListItemInfo and is never shown. It is used only to
        // find the layout of the status box and the detail cells, so every one of those must
        // implement ISortableCaseViewModel.
        var first = new MyCaseLogItemViewModel(new CaseListItemInfo(), subscriptions);
        all = new CompositeEnumerable<SortingBoxViewModel>();
        var main = new MainPageHeaderViewModel
        (
            new SortingBoxViewModel("Title", source, x => x.Title, subscriptions).AddInto(all),
            first.StatusViewModel.Box.CastTo<ISortableCaseViewModel>().SortingBox(source).AddInto(all)
        );
        // Keeps the same rows and cells as the row template, replacing each cell with its sorting
        // box. Example: detail rows of 2 and 3 cells give 2 and 3 headers.
        var details = first.Details
            .Select(x => x.Select(y => y.CastTo<ISortableCaseViewModel>()
                .SortingBox(source)
                .AddInto(all)).ToArray())
            .ToArray();

        Main = main;
        Details = details;

        // Each header's subscription lives as long as the shared scope. Changes whose Args is null
        // are skipped, so only changes that carry Args reset the other headers to the default
        // direction.
        foreach (var item in all)
        {
            item.OnDirectionChanged.Where(args => args.Args is not null)
                .Subscribe(args =>
                {
                    foreach (var box in all.Where(x => x != args.Sender))
                    {
                        box.Direction.OnNext(default);
                    }
                })
                .InScopeOf(subscriptions);
        }
    }

    public IAreaViewModel Main { get; }

    public IEnumerable<IEnumerable<IAreaViewModel>> Details { get; }

    public void ApplySorting(Category fieldCategory, SortDirection direction)
    {
        // Looks a header up by its title, using the category's localized string. If no header has
        // that title, nothing changes.
        var field = all.FirstOrDefault(x => x.Title == fieldCategory.ToLocalizedString());

        if (field is not null)
        {
            field.Direction.OnNext(direction);
        }
    }

    public void ReapplyCurrentSorting()
    {
        foreach (var field in all)
        {
            field.ApplyCurrentDirection();
        }
    }

    public class MainPageHeaderViewModel : IMainPageHeaderViewModel
    {
        public MainPageHeaderViewModel(params IAreaViewModel[] areas)
        {
            Areas = areas;
        }
    
        public IEnumerable<IAreaViewModel> Areas { get; }
    }
}
