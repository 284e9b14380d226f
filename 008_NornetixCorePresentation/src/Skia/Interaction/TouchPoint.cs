/*
 * Internal value pair of a corner index and a point offset.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction;

internal struct TouchPoint
{
    public int CornerIndex { get; set; }
    public SKPoint Offset { get; set; }
}
