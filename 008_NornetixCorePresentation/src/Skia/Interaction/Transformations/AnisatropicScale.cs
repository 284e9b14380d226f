using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

/// <summary>
/// Stores two touch points and a pivot.
/// </summary>
public class AnisatropicScale : ITransformation
{
    private readonly SKPoint prevPoint;
    private readonly SKPoint newPoint;
    private readonly SKPoint pivotPoint;

    public AnisatropicScale(SKPoint prevPoint, SKPoint newPoint, SKPoint pivotPoint)
    {
        this.prevPoint = prevPoint;
        this.newPoint = newPoint;
        this.pivotPoint = pivotPoint;
    }

    /// <summary>
    /// Scales each axis on its own by how far the touch moved from the pivot along it.
    /// </summary>
    public SKMatrix Matrix
    {
        get
        {
            var oldVector = prevPoint - pivotPoint;
            var newVector = newPoint - pivotPoint;
            var scaleX = oldVector.X == 0 ? 1 : newVector.X / oldVector.X;
            var scaleY = oldVector.Y == 0 ? 1 : newVector.Y / oldVector.Y;
            return SKMatrix.CreateScale(scaleX, scaleY, pivotPoint.X, pivotPoint.Y);
        }
    }
}
