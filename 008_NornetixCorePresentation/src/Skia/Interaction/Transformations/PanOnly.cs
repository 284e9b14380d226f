using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

/// <summary>
/// Holds only a pivot point.
/// </summary>
public class PanOnly : ITransformation
{
    private readonly SKPoint pivotPoint;

    public PanOnly(SKPoint pivotPoint)
    {
        this.pivotPoint = pivotPoint;
    }

    /// <summary>
    /// Moves by the pivot point taken as an offset.
    /// </summary>
    public SKMatrix Matrix => SKMatrix.CreateTranslation(pivotPoint.X, pivotPoint.Y);
}
