/*
 * Outcome of a tracker item: succeeded, failed or still waiting.
 */
namespace Nornetix.Core.Presentation.Groups.Steps
{
    public enum TrackerItemState 
    {
        Succeed,
        Failed,
        Waiting
    }
}
