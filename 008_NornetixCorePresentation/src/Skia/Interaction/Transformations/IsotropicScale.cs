/*
 * Builds a uniform scale matrix about a pivot from the change in a touch point's distance to that
 * pivot.
 */
using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

public class IsotropicScale : ITransformation
{
    private readonly SKPoint prevPoint;
    private readonly SKPoint newPoint;
    private readonly SKPoint pivotPoint;

    public IsotropicScale(SKPoint prevPoint, SKPoint newPoint, SKPoint pivotPoint)
    {
        this.prevPoint = prevPoint;
        this.newPoint = newPoint;
        this.pivotPoint = pivotPoint;
    }

    private float Magnitude(SKPoint point)
    {
        return (float)System.Math.Sqrt(System.Math.Pow(point.X, 2) + System.Math.Pow(point.Y, 2));
    }

    /// <summary>
    /// Scales both axes by how far the touch moved from the pivot, e.g. twice as far gives 2.
    /// </summary>
    public SKMatrix Matrix
    {
        get
        {
            var oldMagnitude = Magnitude(prevPoint - pivotPoint);
            // A previous point lying on the pivot gives no usable ratio, so the identity matrix is
            // returned instead of dividing by zero.
            if (oldMagnitude == 0)
                return SKMatrix.CreateIdentity();
            // For example, pivot (0,0), previous (3,4) at distance 5 and new (6,8) at distance 10
            // give scale 2 on both axes. Changes in direction are ignored.
            var scale = Magnitude(newPoint - pivotPoint) / oldMagnitude;
            return SKMatrix.CreateScale(scale, scale, pivotPoint.X, pivotPoint.Y);
        }
    }
}
