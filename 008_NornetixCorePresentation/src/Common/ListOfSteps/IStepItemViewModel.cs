/*
 * Step item with a description and subjects for completion and for forcing navigation to be
 * enabled.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Common.ListOfSteps;

public interface IStepItemViewModel
{
    IStepDescription Description { get; }
    ISubject<bool> IsCompleted { get; }
    ISubject<bool> ForceEnabledForNavigation { get; }
}
