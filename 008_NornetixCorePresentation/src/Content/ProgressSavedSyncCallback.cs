/*
 * Async callback that receives a content id and a progress value and can be cancelled through its
 * token.
 */
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Content
{
    public delegate Task ProgressSavedSyncCallback(ContentId id, int value, CancellationToken ct);
}
