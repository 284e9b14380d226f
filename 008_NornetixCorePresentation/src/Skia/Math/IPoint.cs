/*
 * Wraps a SkiaSharp point as a read-only property.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math
{
    public interface IPoint
    {
        SKPoint Point { get; }
    }
}
