/*
 * Wraps a SkiaSharp rectangle as a read-only property.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math
{
    public interface IRect
    {
        SKRect Rect { get; }
    }
}
