using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Skia.Math;

/// <summary>
/// Yields a rectangle's corners counter-clockwise from top-left, then bottom-left, bottom-right and
/// top-right, reading rect.Rect again for each corner during enumeration.
/// </summary>
public class CounterClockwisePointsFromRect(IRect rect) : IEnumerable<IPoint>
{
	public IEnumerator<IPoint> GetEnumerator()
	{
		yield return new TopLeft(rect.Rect);
		yield return new BottomLeft(rect.Rect);
		yield return new BottomRight(rect.Rect);
		yield return new TopRight(rect.Rect);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
