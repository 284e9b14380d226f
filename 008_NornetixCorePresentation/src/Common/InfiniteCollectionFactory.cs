using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// Builds paged collections: Paged by skip and take, Hinted and Keyed by the server's next-page
/// hint, Bunched by a fixed list of bunch keys. countTotal asks the server for the total.
/// </summary>
public static class InfiniteCollection
{
    public const int DefaultChunkSize = 20;

    public static InfiniteCollectionEx<T> PagedEx<T>(ChunkLoadingDelegate<T> chunk, int chunkSize = DefaultChunkSize, bool countTotal = false) =>
        new(chunk, new PagedCollectionEngine<T>(chunkSize, countTotal));

    public static InfiniteCollectionEx<T> HintedEx<T>(ChunkLoadingDelegate<T> chunk, int chunkSize = DefaultChunkSize, bool countTotal = false) =>
        new(chunk, new KeyedCollectionEngine<T>(chunkSize, countTotal));

    public static InfiniteCollectionEx<T> BunchedEx<T>(ChunkLoadingDelegate<T> chunk, string[] bunches) =>
        new(chunk, new BunchedCollectionEngine<T>(bunches));

#pragma warning disable CS0618
    public static InfiniteCollection<T> Paged<T>(ChunkLoadingDelegate<T> chunk, int chunkSize = DefaultChunkSize, bool countTotal = false) =>
        new(chunk, new PagedCollectionEngine<T>(chunkSize, countTotal));

    public static InfiniteCollection<T> Keyed<T>(ChunkLoadingDelegate<T> chunk, int chunkSize = DefaultChunkSize, bool countTotal = false) =>
        new(chunk, new KeyedCollectionEngine<T>(chunkSize, countTotal));
#pragma warning restore CS0618
}
