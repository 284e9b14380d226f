/*
 * Exposes a read-only SkiaSharp rectangle as the frame.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables
{
    public interface IWithFrame
    {
        SKRect Frame { get; }
    }
}
