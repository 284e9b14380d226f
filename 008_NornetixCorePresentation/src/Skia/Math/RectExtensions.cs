/*
 * Wraps a rect in RectCached through an extension call.
 */
namespace Nornetix.Core.Presentation.Skia.Math;

public static class RectExtensions
{
    public static IRect Cached(this IRect rect) => new RectCached(rect);
}
