/*
 * Abstract base of all execution states; it carries no data of its own.
 */
namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public abstract class ExecutionState { }
