/*
 * Horizontal distance between the two points, non-negative whichever side each lies on.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct Width : IScalar<float>
{
    public float Value { get; }

    public Width(TopLeft topLeft, BottomRight bottomRight)
    {
        Value = System.Math.Abs(topLeft.Point.X - bottomRight.Point.X);
    }
}
