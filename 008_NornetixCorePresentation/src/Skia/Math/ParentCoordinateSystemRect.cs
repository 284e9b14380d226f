/*
 * Maps a rectangle into the parent's coordinate system by dividing each edge by the relative
 * rect's scale on that axis and subtracting the frame's scaled left or top offset.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public readonly struct ParentCoordinateSystemRect(IRect origin, IRelativeRect relativeRect) : IRect
{
	/// <summary>
	/// Equals (edge minus frame offset) divided by scale: Left 110, Frame.Left 10, ScaleX 2 gives
	/// 55 minus 5, which is 50.
	/// </summary>
	public SKRect Rect => new(origin.Rect.Left / relativeRect.ScaleX - relativeRect.Frame.Left / relativeRect.ScaleX,
	origin.Rect.Top / relativeRect.ScaleY - relativeRect.Frame.Top / relativeRect.ScaleY,
	origin.Rect.Right / relativeRect.ScaleX - relativeRect.Frame.Left / relativeRect.ScaleX,
	origin.Rect.Bottom / relativeRect.ScaleY - relativeRect.Frame.Top / relativeRect.ScaleY);
}
