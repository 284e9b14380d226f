/*
 * Routes reads of Rect through a Cached value built from a Deferred delegate over the source
 * rectangle, instead of reading the source directly.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public class RectCached : IRect
{
	private readonly Cached<SKRect> value;

	public RectCached(IRect r)
	{
		value = new Deferred<SKRect>(() => r.Rect).Cached();
	}

	public SKRect Rect => value.Value;
}
