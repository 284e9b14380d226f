/*
 * Drawable that draws onto a SkiaSharp surface, using the given image info.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables
{
    public interface IDrawOnSurface : IDrawable
    {
        void Draw(SKSurface surface, SKImageInfo info);
    }
}
