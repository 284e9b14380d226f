/*
 * Title and subtitle text that describe a step.
 */
namespace Nornetix.Core.Presentation.Common.ListOfSteps;

public interface IStepDescription
{
    string Title { get; }
    string Subtitle { get; }
}
