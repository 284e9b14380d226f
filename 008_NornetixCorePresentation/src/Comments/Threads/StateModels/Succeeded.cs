/*
 * A completed execution that succeeded; through IIdle, reduction treats it like NotStarted.
 */
namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public class Succeeded : Completed, IIdle { }
