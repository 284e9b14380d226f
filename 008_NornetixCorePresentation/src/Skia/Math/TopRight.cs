/*
 * Takes a rectangle's Right and Top as its point.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct TopRight : IPoint
{
    public TopRight(SKRect rect)
    {
        Point = new SKPoint(rect.Right, rect.Top);
    }

    public SKPoint Point { get; }
}
