/*
 * Box view model with a second color for its dot.
 */
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface IDotBoxViewModel : IBoxViewModel
{
    Color DotColor { get; }
}
