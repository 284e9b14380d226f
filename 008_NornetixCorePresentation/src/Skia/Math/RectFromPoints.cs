/*
 * Builds a rectangle from two points, taking left and top from TopLeft (the smaller coordinates)
 * and right and bottom from BottomRight. It is recomputed each time Rect is read.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public readonly struct RectFromPoints : IRect
{
    private readonly SKPoint start;
    private readonly SKPoint end;

    public RectFromPoints(SKPoint start, SKPoint end)
    {
        this.start = start;
        this.end = end;
    }

    public SKRect Rect
    {
        get
        {
            var topLeft = new TopLeft(start, end);
            var bottomRight = new BottomRight(start, end);
            return new SKRect(topLeft.Point.X, topLeft.Point.Y, bottomRight.Point.X, bottomRight.Point.Y);
        }
    }
}
