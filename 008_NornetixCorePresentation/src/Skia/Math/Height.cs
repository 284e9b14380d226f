/*
 * Measures the vertical distance between two corner points as an absolute value, so swapped
 * corners never give a negative height.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct Height : IScalar<float>
{
	public Height(TopLeft topLeft, BottomRight bottomRight) : this()
	{
		Value = System.Math.Abs(topLeft.Point.Y - bottomRight.Point.Y);
	}

	public float Value { get; }
}
