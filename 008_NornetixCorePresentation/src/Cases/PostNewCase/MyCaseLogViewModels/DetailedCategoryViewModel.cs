/*
 * Shows one case category as a coloured, titled box whose text is a value supplied by the caller.
 * The box can also produce a sorting box for the case log. The category supplies the colour and
 * the localized title, and the sorting box reuses that title, which is how
 * MyCaseLogHeaderViewModel.ApplySorting later finds it.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class DetailedCategoryViewModel : ITitleWithContentBoxViewModel, ISortableCaseViewModel
{
    private readonly Func<CaseListItemInfo, object> field;
    private readonly CompositeDisposable subscriptions;

    public DetailedCategoryViewModel(Category category, string value, Func<CaseListItemInfo, object> field,
        CompositeDisposable subscriptions)
    {
        this.field = field;
        this.subscriptions = subscriptions;
        Color = category.Color;
        Title = category.ToLocalizedString();
        Content = new TextContent
        {
            Text = value
        };
    }

    public Color Color { get; }
    public string Title { get; }
    public IContent Content { get; }

    /// <summary>
    /// Each call builds a new sorting box over the given source, passing on the stored key selector
    /// and subscription scope unchanged.
    /// </summary>
    public SortingBoxViewModel SortingBox(InfiniteCollectionEx<MyCaseLogItemViewModel> source)
    {
        return new SortingBoxViewModel(Title, source, field, subscriptions);
    }
}
