/*
 * Drawable that draws itself onto a given SkiaSharp canvas.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables
{
    public interface IDrawOnCanvas : IDrawable
    {
        void Draw(SKCanvas canvas);
    }
}
