/*
 * Async, cancellable callback that receives only a progress value, with no content id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Content
{
    public delegate Task ProgressValueSyncCallback(int value, CancellationToken ct);
}
