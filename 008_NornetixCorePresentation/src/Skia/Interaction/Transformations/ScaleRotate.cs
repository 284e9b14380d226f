/*
 * Builds a matrix about a pivot that scales by the ratio of new to previous distance from the
 * pivot and rotates by the angle between the two pivot vectors.
 */
using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

public class ScaleRotate : ITransformation
{
    private readonly SKPoint prevPoint;
    private readonly SKPoint newPoint;
    private readonly SKPoint pivotPoint;

    public ScaleRotate(SKPoint prevPoint, SKPoint newPoint, SKPoint pivotPoint)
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
    /// Turns and scales about the pivot so the previous touch point lands on the new one.
    /// </summary>
    public SKMatrix Matrix
    {
        get
        {
            var oldVector = prevPoint - pivotPoint;
            var newVector = newPoint - pivotPoint;
            var oldMagnitude = Magnitude(oldVector);
            // A previous point on the pivot has no direction or length, so the identity matrix is
            // returned.
            if (oldMagnitude == 0)
                return SKMatrix.CreateIdentity();
            var scale = Magnitude(newVector) / oldMagnitude;
            // The angle is in radians, as SKMatrix.CreateRotation expects. For example, pivot
            // (0,0), previous (1,0) and new (0,2) give an angle of pi/2 and a scale of 2.
            var angle = (float)(System.Math.Atan2(newVector.Y, newVector.X) - System.Math.Atan2(oldVector.Y, oldVector.X));
            // PostConcat applies the scale first and the rotation second. Both use the same pivot,
            // so the pivot stays fixed.
            return SKMatrix.CreateScale(scale, scale, pivotPoint.X, pivotPoint.Y)
                .PostConcat(SKMatrix.CreateRotation(angle, pivotPoint.X, pivotPoint.Y));
        }
    }
}
