/*
 * Gives a bottom-right corner, either from a rectangle's right and bottom edges or as the per-axis
 * maximum of two points.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct BottomRight : IPoint
{
	public BottomRight(SKPoint start, SKPoint end) : this()
	{
		// Drag direction does not matter: (5,8) and (2,10) give (5,10).
		Point = new SKPoint(System.Math.Max(start.X, end.X), System.Math.Max(start.Y, end.Y));
	}

	public BottomRight(SKRect rect)
	{
		Point = new SKPoint(rect.Right, rect.Bottom);
	}

	public SKPoint Point { get; }
}
