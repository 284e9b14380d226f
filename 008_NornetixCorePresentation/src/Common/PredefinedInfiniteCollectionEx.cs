using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// An infinite collection over items already at hand: it loads them page by page like a server
/// collection, with the total known from the start.
/// </summary>
public class PredefinedInfiniteCollectionEx<T> : InfiniteCollectionEx<T>
{
    public PredefinedInfiniteCollectionEx(T[] items)
        : base(
            (options, _) => Task.FromResult(new TakeResult<T>
            {
                Items = items.Skip(options.Skip).Take(options.Take).ToList(),
                Skip = options.Skip,
                Take = options.Take,
                Total = items.Length
            }),
            new PagedCollectionEngine<T>(InfiniteCollection.DefaultChunkSize))
    {
    }
}
