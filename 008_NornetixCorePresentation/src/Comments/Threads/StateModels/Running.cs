/*
 * The state while execution is in progress, marked by implementing IRunning.
 */
namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public class Running : ExecutionState, IRunning { }
