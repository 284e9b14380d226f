/*
 * Status dot for a case row: a fixed background color, a dot color chosen from the case status,
 * and a factory for the sorting box of the state column.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;
using Category = Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels.Category;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class StatusAsADotViewModel : IDotBoxViewModel, ISortableCaseViewModel
{
    /// <summary>
    /// Stored only so that SortingBox can pass it to the sorting box it creates.
    /// </summary>
    private readonly CompositeDisposable subscriptions;

    public Color Color { get; } = "#EFEFF4".ToColor();

    public StatusAsADotViewModel(
        CaseListItemInfo data,
        CompositeDisposable subscriptions)
    {
        this.subscriptions = subscriptions;

        // Only Draft, Posted and Submitted are mapped; any other status value throws
        // at construction.
        DotColor = data.CaseStatus switch
        {
            CaseStatus.Draft => ColorGuide.DirtyYellow,
            CaseStatus.Posted => "#4262B1".ToColor(),
            CaseStatus.Submitted => "#588C23".ToColor()
        };
    }

    public Color DotColor { get; }

    /// <summary>
    /// The state column sorts by IsSubmitted rather than by the status itself. Ascending order
    /// therefore lists rows where IsSubmitted is false before rows where it is true.
    /// </summary>
    public SortingBoxViewModel SortingBox(InfiniteCollectionEx<MyCaseLogItemViewModel> source) =>
        new(Category.State.ToLocalizedString(),
            source,
            x => x.IsSubmitted,
            subscriptions);
}
