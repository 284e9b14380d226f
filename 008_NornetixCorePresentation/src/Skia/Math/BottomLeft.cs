/*
 * Takes a rectangle's left and bottom edges as its bottom-left corner point.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct BottomLeft : IPoint
{
	public BottomLeft(SKRect rect) : this()
	{
		Point = new SKPoint(rect.Left, rect.Bottom);
	}

	public SKPoint Point { get; }
}
