/*
 * Wraps an async delegate so callers can run it many times and watch it. Each Run clears
 * Exception, then sets State and IsRunning around the awaited call. All runs share one
 * CancellationTokenSource; Cancel swaps it for a new one before cancelling the old one, so every
 * run already started stops and later runs start clean. The When methods add handlers and return
 * the same instance, so calls can be chained.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation;

/// <summary>
/// Re-runnable async operation. Each run raises Start, then Done or Fail, then End; a run stopped
/// by Cancel ends without Done or Fail. State goes Running, then back to Waiting or to Failed.
/// </summary>
public class AsyncOperation : ObservableObject, IAsyncOperation
{
    private readonly Func<CancellationToken, Task> _action;
    private readonly ManualValueContainer<bool> _isRunning = new(false);
    private CancellationTokenSource _cts = new();
    private AsyncOperationState _state;
    private Exception _exception;

    public AsyncOperation(Func<CancellationToken, Task> action)
    {
        _action = action;
    }

    public static AsyncOperation Create(Func<CancellationToken, Task> action) => new(action);

    public event EventHandler Start;
    public event EventHandler Done;
    public event EventHandler<Exception> Fail;
    public event EventHandler<AsyncOperationArgs> End;
    public event EventHandler StateChanged;

    public IValueContainer<bool> IsRunning => _isRunning;

    public Exception Exception
    {
        get => _exception;
        private set => SetAndRaiseIfChanged(ref _exception, value);
    }

    public AsyncOperationState State
    {
        get => _state;
        private set
        {
            if (SetAndRaiseIfChanged(ref _state, value))
            {
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public async Task Run(bool throwOnError = false)
    {
        // The token is read once, at the start, so a Cancel during the run still reaches this run
        // even though _cts has since been replaced.
        var token = _cts.Token;
        Exception error = null;
        var cancelled = false;
        Exception = null;
        State = AsyncOperationState.Running;
        _isRunning.Set(true);
        Start?.Invoke(this, EventArgs.Empty);
        try
        {
            await _action(token);
            State = AsyncOperationState.Waiting;
            Done?.Invoke(this, EventArgs.Empty);
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            // Only a cancellation from this run's own token counts here. An
            // OperationCanceledException from anywhere else falls to the next handler and is
            // reported as a failure.
            cancelled = true;
            State = AsyncOperationState.Waiting;
        }
        catch (Exception e)
        {
            // Without throwOnError the failure is recorded and raised through Fail, and Run then
            // completes normally.
            error = e;
            Exception = e;
            State = AsyncOperationState.Failed;
            Fail?.Invoke(this, e);
            if (throwOnError)
            {
                // The rethrow happens after the finally block runs, so IsRunning is false and End
                // has fired before the caller sees the exception.
                throw;
            }
        }
        finally
        {
            // This runs on every path, so End fires once per run. Its args carry the error or the
            // cancelled flag, and both are unset on success.
            _isRunning.Set(false);
            End?.Invoke(this, new AsyncOperationArgs(error, cancelled));
        }
    }

    /// <summary>
    /// Cancels the runs in flight; the next Run gets a fresh token.
    /// </summary>
    public void Cancel()
    {
        // Exchange makes the swap atomic, so two Cancel calls at once each cancel a different
        // source and no source is skipped.
        var cts = Interlocked.Exchange(ref _cts, new CancellationTokenSource());
        cts.Cancel();
    }

    public AsyncOperation WhenStart(Action action)
    {
        // Handlers added by the When methods are never removed, so they last as long as the
        // operation does.
        Start += (_, _) => action();
        return this;
    }

    public AsyncOperation WhenDone(Action action)
    {
        Done += (_, _) => action();
        return this;
    }

    public AsyncOperation WhenFail(Action<Exception> action)
    {
        Fail += (_, e) => action(e);
        return this;
    }

    public AsyncOperation WhenEnd(Action action)
    {
        End += (_, _) => action();
        return this;
    }
}
