/*
 * Builds the header for one step in a list of steps: a fixed subtitle, plus a title made by
 * filling a localized template with the step's Index.
 */
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostNewCaseStepDescription : IStepDescription, IIndexed
{
    public PostNewCaseStepDescription(string subtitle)
    {
        Subtitle = subtitle;
    }

    /// <summary>
    /// Index is read on every get, so the title follows whatever Index was last set from outside.
    /// </summary>
    public string Title => "StepX".Localize().FormatWith([Index]);
    public string Subtitle { get; }

    public int Index { get; set; }
}
