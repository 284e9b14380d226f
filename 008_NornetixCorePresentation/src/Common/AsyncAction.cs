/*
 * Wraps async delegates so a run can be cancelled, and in the generic form reports its outcome to
 * Done, Fail and Always handlers. Each instance holds a CancellationTokenSource that Execute reads
 * once at the start of a run. Cancel swaps in a fresh source before cancelling the old one, so
 * only runs already started see the cancellation. Debounced wraps the generic action so each
 * Execute waits out a delay that a newer call restarts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// Runs an async delegate with a token that Cancel trips. A cancelled run ends quietly.
/// </summary>
public class AsyncAction : ICancelableAction
{
    private readonly Func<CancellationToken, Task> _action;
    private CancellationTokenSource _cts = new();

    public AsyncAction(Func<CancellationToken, Task> action)
    {
        _action = action;
    }

    public async Task Execute()
    {
        // The token is read once, so a Cancel during this run stops it, while the next Execute
        // gets the new source's token.
        var token = _cts.Token;
        try
        {
            await _action(token);
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
        }
    }

    public void Cancel()
    {
        // The swap is atomic, so a concurrent Execute gets either the old token, which it then
        // sees cancelled, or the fresh one.
        var cts = Interlocked.Exchange(ref _cts, new CancellationTokenSource());
        cts.Cancel();
    }
}

/// <summary>
/// Runs an async function with a token that Cancel trips. Done gets the result of a run that was
/// not cancelled, Fail gets its error, and Always runs after either.
/// </summary>
public class AsyncAction<T> : ICancelableAction
{
    private readonly Func<CancellationToken, Task<T>> _action;
    private readonly List<Action<T>> _done = new();
    private readonly List<Action<Exception>> _fail = new();
    private readonly List<Action> _always = new();
    private CancellationTokenSource _cts = new();

    public AsyncAction(Func<CancellationToken, Task<T>> action)
    {
        _action = action;
    }

    public AsyncAction<T> Done(Action<T> handler)
    {
        _done.Add(handler);
        return this;
    }

    public AsyncAction<T> Fail(Action<Exception> handler)
    {
        _fail.Add(handler);
        return this;
    }

    public AsyncAction<T> Always(Action handler)
    {
        _always.Add(handler);
        return this;
    }

    /// <summary>
    /// Each Execute waits the delay first; a newer Execute or Cancel drops the one still waiting.
    /// </summary>
    public ICancelableAction Debounced(int milliseconds)
    {
        return new DebouncedAction(this, TimeSpan.FromMilliseconds(milliseconds));
    }

    public async Task Execute()
    {
        var token = _cts.Token;
        try
        {
            var result = await _action(token);
            // An action that ignores its token can still finish after Cancel; this check keeps
            // that result from Done, though Always still runs.
            if (token.IsCancellationRequested) return;
            _done.ForEach(handler => handler(result));
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
        }
        catch (Exception e)
        {
            // This also catches an OperationCanceledException thrown for a token other than this
            // run's.
            _fail.ForEach(handler => handler(e));
        }
        finally
        {
            _always.ForEach(handler => handler());
        }
    }

    public void Cancel()
    {
        var cts = Interlocked.Exchange(ref _cts, new CancellationTokenSource());
        cts.Cancel();
    }

    private class DebouncedAction : ICancelableAction
    {
        private readonly ICancelableAction _inner;
        private readonly TimeSpan _delay;
        private CancellationTokenSource _cts = new();

        public DebouncedAction(ICancelableAction inner, TimeSpan delay)
        {
            _inner = inner;
            _delay = delay;
        }

        public async Task Execute()
        {
            // Cancelling first drops the pending delay and the inner run. For example, with
            // Debounced(300), calls at 0 and 100 ms lead to one inner Execute at about 400 ms.
            Cancel();
            var token = _cts.Token;
            try
            {
                await Task.Delay(_delay, token);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            await _inner.Execute();
        }

        public void Cancel()
        {
            var cts = Interlocked.Exchange(ref _cts, new CancellationTokenSource());
            cts.Cancel();
            // This also reaches a run that is already past its delay.
            _inner.Cancel();
        }
    }
}
