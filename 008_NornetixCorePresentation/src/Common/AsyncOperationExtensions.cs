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
