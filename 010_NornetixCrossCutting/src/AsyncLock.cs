namespace Nornetix.CrossCutting;

/// <summary>
/// A lock that can be awaited: LockAsync waits for the lock, and disposing its result lets the
/// next waiter in.
/// </summary>
public class AsyncLock
{
    private readonly SemaphoreSlim semaphore = new(1, 1);

    public async Task<IDisposable> LockAsync(CancellationToken ct = default)
    {
        await semaphore.WaitAsync(ct).ConfigureAwait(false);
        return new Releaser(semaphore);
    }

    private sealed class Releaser : IDisposable
    {
        private SemaphoreSlim? semaphore;

        public Releaser(SemaphoreSlim semaphore) => this.semaphore = semaphore;

        public void Dispose() => Interlocked.Exchange(ref semaphore, null)?.Release();
    }
}
