using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

/// <summary>
/// Stores previous and new touch points and a pivot for combined scale and rotation.
/// </summary>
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
        // Euclidean length of the point as a vector, e.g. (3,4) gives 5.
        return (float)System.Math.Sqrt(System.Math.Pow(point.X, 2) + System.Math.Pow(point.Y, 2));
    }
}
