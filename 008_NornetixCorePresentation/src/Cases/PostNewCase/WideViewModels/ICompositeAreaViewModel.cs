/*
 * Area view model made up of a sequence of child areas.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface ICompositeAreaViewModel : IAreaViewModel
{
    IEnumerable<IAreaViewModel> Areas { get; }
}
