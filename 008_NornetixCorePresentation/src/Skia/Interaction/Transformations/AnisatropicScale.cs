using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations;

/// <summary>
/// Stores two touch points and a pivot; nothing else is defined here.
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
}
