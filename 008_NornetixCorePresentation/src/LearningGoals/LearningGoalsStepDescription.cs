/*
 * Supplies a step header whose title is the localized "StepX" text formatted with the settable
 * Index, and whose subtitle is fixed at construction.
 */
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.LearningGoals;

public class LearningGoalsStepDescription : IStepDescription, IIndexed
{
    public LearningGoalsStepDescription(string subtitle)
    {
        Subtitle = subtitle;
    }

    public string Title => Localizer.Localize("StepX").FormatWith(Index);

    public string Subtitle { get; }

    public int Index { get; set; }
}
