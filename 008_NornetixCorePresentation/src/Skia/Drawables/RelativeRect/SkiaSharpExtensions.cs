/*
 * Adds ToFormattedString to SKRect and IRelativeRect, each wrapping the rect in its matching
 * formatted-string type.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect
{
	public static class SkiaSharpExtensions
	{
		public static RectFormattedString ToFormattedString(this SKRect rect) => new RectFormattedString(rect);
		public static RelativeRectFormattedString ToFormattedString(this IRelativeRect rect) => new RelativeRectFormattedString(rect);
	}
}
