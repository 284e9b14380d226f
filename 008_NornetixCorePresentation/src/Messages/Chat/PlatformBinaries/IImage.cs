/*
 * Images that can give a SkiaSharp bitmap, with a shared empty placeholder and a wrapper for an
 * existing bitmap.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

public interface IImage
{
    SKBitmap ToSKBitmap();

    public static IImage Empty { get; } = new EmptyImage();
}

public class ImageFromSkiaSharp : IImage
{
    private readonly SKBitmap bitmap;

    public ImageFromSkiaSharp(SKBitmap bitmap)
    {
        this.bitmap = bitmap;
    }

    /// <summary>
    /// Returns the wrapped instance itself on each call.
    /// </summary>
    public SKBitmap ToSKBitmap()
    {
        return bitmap;
    }
}
