/*
 * Placeholder image that returns a new, empty SKBitmap on each call.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

public class EmptyImage : IImage
{
    public SKBitmap ToSKBitmap()
    {
        return new SKBitmap();
    }
}
