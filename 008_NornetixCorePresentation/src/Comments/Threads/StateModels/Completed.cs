/*
 * Marks an execution that has finished; Failed and Succeeded both derive from it.
 */
namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public class Completed : ExecutionState { }
