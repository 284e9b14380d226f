/*
 * Gives a top-left point either from two points, taking the smaller X and Y, or from a rectangle's
 * Left and Top. For example, (5,2) and (1,8) give (1,2).
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct TopLeft: IPoint
{
    public TopLeft(SKPoint start, SKPoint end)
    {
        Point = new SKPoint(System.Math.Min(start.X, end.X), System.Math.Min(start.Y, end.Y));
    }

    public TopLeft(SKRect rect)
    {
        Point = new SKPoint(rect.Left, rect.Top);
    }

    public SKPoint Point { get; }
}
