/*
 * Builds a sorting box view model for a case log from the infinite collection of its items.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public interface ISortableCaseViewModel
{
    SortingBoxViewModel SortingBox(InfiniteCollectionEx<MyCaseLogItemViewModel> source);
}
