/*
 * Main area, plus details given as a sequence of area sequences.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface IMainWithDetailsViewModel
{
    IAreaViewModel Main { get;}
    IEnumerable<IEnumerable<IAreaViewModel>> Details { get; }
}
