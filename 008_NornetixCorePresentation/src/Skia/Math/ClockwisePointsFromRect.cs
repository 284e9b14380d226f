/*
 * Yields a rectangle's corners clockwise from top-left, building each corner lazily during
 * enumeration and reading rect.Rect again for every corner.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Skia.Math;

public class ClockwisePointsFromRect(IRect rect) : IEnumerable<IPoint>
{

	public IEnumerator<IPoint> GetEnumerator()
	{
		yield return new TopLeft(rect.Rect);
		yield return new TopRight(rect.Rect);
		yield return new BottomRight(rect.Rect);
		yield return new BottomLeft(rect.Rect);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
