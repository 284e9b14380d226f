/*
 * Titled area whose nullable sort direction is read and set through a subject.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface ISortingBoxViewModel : IAreaViewModel
{
    string Title { get; }
    ISubject<SortDirection?> Direction { get; }
}
