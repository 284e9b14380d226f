/*
 * Step states: waiting, two active variants, and passed.
 */
namespace Nornetix.Core.Presentation.Groups.StepStates
{
    public enum StepState
    {
        Waiting,
        ActiveMarked,
        Active,
        Passed
    }
}
