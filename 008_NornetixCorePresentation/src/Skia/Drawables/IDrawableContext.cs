/*
 * Mutable drawing context holding a canvas size plus separate width and height floats.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables
{
    public interface IDrawableContext
    {
        SKSize CanvasSize { get; set; }
        float Width { get; set; }
        float Height { get; set; }
    }
}
