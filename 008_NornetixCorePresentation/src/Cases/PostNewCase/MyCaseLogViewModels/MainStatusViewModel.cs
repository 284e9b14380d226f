/*
 * Builds the main part of a case log row. It copies the image URL and title from the list item and
 * adds a status box drawn as a dot, which shares the caller's subscription scope.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class MainStatusViewModel : IImageWithTitleAndBoxAreaViewModel
{
    public MainStatusViewModel(CaseListItemInfo data, CompositeDisposable subscriptions)
    {
        ImageUrl = data.ImageUrl;
        Title = data.Title;
        Box = new StatusAsADotViewModel(data, subscriptions);
    }

    public string ImageUrl { get; }
    public string Title { get; }
    public IAreaViewModel Box { get; }
}
