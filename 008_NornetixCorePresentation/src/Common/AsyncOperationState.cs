/*
 * State of an async operation; Waiting is first, so it is the default.
 */
namespace Nornetix.Core.Presentation.Common;

public enum AsyncOperationState
{
    Waiting,
    Running,
    Failed
}
