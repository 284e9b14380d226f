/*
 * A completed execution that failed, marked by implementing IFailed.
 */
namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public class Failed : Completed, IFailed { }
