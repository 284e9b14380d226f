/*
 * The state before execution begins; it implements IIdle, as Succeeded does.
 */
namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public class NotStarted : ExecutionState, IIdle { }
