/*
 * Area view model that also carries a Color.
 */
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface IBoxViewModel : IAreaViewModel
{
    Color Color { get; }
}
