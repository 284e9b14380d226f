/*
 * Wraps a fixed SKRect so it can be passed wherever an IRect is expected.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Math;

public readonly struct PredefinedRect(SKRect rect) : IRect
{
	public SKRect Rect { get; } = rect;
}
