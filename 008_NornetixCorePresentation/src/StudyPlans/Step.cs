/*
 * Holds a step's optional title, settable only inside the assembly.
 */
#pragma warning disable CS8618, CS1591

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class Step
    {
        public string? Title { get; internal set; }
    }
}
