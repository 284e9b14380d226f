namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;

/// <summary>
/// Groups of states a UI treats alike: not busy, busy, or failed.
/// </summary>
public interface IIdle { }

public interface IRunning { }

public interface IFailed { }
