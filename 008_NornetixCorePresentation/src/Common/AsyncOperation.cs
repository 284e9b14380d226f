using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// How a run of an operation ended: Exception is null unless it failed.
/// </summary>
public class AsyncOperationArgs : EventArgs
{
    public AsyncOperationArgs(Exception exception, bool cancelled)
    {
        Exception = exception;
        Cancelled = cancelled;
    }

    public Exception Exception { get; }

    public bool Cancelled { get; }

    public bool Success() => Exception == null && !Cancelled;
}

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
            cancelled = true;
            State = AsyncOperationState.Waiting;
        }
        catch (Exception e)
        {
            error = e;
            Exception = e;
            State = AsyncOperationState.Failed;
            Fail?.Invoke(this, e);
            if (throwOnError)
            {
                throw;
            }
        }
        finally
        {
            _isRunning.Set(false);
            End?.Invoke(this, new AsyncOperationArgs(error, cancelled));
        }
    }

    /// <summary>
    /// Cancels the runs in flight; the next Run gets a fresh token.
    /// </summary>
    public void Cancel()
    {
        var cts = Interlocked.Exchange(ref _cts, new CancellationTokenSource());
        cts.Cancel();
    }

    public AsyncOperation WhenStart(Action action)
    {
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

public static class AsyncOperationExtensions
{
    /// <summary>
    /// Starts a run without waiting for it. With forwardErrors a failure goes to ExceptionHandler;
    /// without, it only shows in the operation's State and Exception.
    /// </summary>
    public static async void Execute(this IAsyncOperation operation, bool forwardErrors = true)
    {
        try
        {
            await operation.Run(forwardErrors);
        }
        catch (Exception e)
        {
            ExceptionHandler.Handle(e);
        }
    }

    public static void ExecuteIfNotRunning(this IAsyncOperation operation, bool forwardErrors = true)
    {
        if (!operation.IsRunning.Value)
        {
            operation.Execute(forwardErrors);
        }
    }

    public static Task ExecuteIfNotRunningAsync(this IAsyncOperation operation, bool throwOnError = false)
    {
        return operation.IsRunning.Value ? Task.CompletedTask : operation.Run(throwOnError);
    }

    /// <summary>
    /// Cancels the run in flight, if any, and starts a new one.
    /// </summary>
    public static void ReExecute(this IAsyncOperation operation, bool forwardErrors = true)
    {
        operation.Cancel();
        operation.Execute(forwardErrors);
    }
}

/// <summary>
/// Relay command that also exposes the operation it runs, so a view can show its progress.
/// </summary>
public class AsyncOperationRelayCommand : GalaSoft.MvvmLight.Command.RelayCommand, IAsyncOperationCommand
{
    public AsyncOperationRelayCommand(Action execute, Func<bool> canExecute = null)
        : base(execute, canExecute)
    {
    }

    public IAsyncOperationInfo Operation { get; set; }
}
