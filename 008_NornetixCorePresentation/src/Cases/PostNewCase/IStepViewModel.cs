/*
 * Step item that also offers a main action as a text button.
 */
using Nornetix.Core.Presentation.Common.ListOfSteps;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IStepViewModel : IStepItemViewModel
{
    TextButtonViewModel MainAction { get; }
}
