/*
 * Aspect modes for fitting content, and a relative rectangle with a frame and separate X and Y
 * scales.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect
{
    public enum Aspect
    {
        AspectFit,
        AspectFill,
        Fill
    }

    public interface IRelativeRect
    {
        SKRect Frame { get; }
        float ScaleX { get; }
        float ScaleY { get; }
    }
}
