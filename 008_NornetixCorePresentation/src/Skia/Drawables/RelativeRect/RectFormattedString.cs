/*
 * Only stores a rectangle; no member reads it.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class RectFormattedString
{
    private readonly SKRect rect;

    public RectFormattedString(SKRect rect)
    {
        this.rect = rect;
    }
}
