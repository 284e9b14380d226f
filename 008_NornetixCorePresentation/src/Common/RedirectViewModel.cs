/*
 * Base view model that starts its redirect operation on startup, with subclasses supplying the
 * cancellable redirect work.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common;

public abstract class RedirectViewModel : ViewModel
{
    protected RedirectViewModel()
    {
        Redirect = new AsyncOperation(ExecuteRedirect);
    }

    protected abstract Task ExecuteRedirect(CancellationToken token);
        
    public IAsyncOperation Redirect { get; }

    protected override void OnStartup()
    {
        // The returned task is not awaited, so startup continues while the redirect runs.
        Redirect.Execute();
    }
}
