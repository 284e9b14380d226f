/*
 * The whole OpenGL clip space, -1 to 1 on both axes, with top at +1 and bottom at -1.
 */
using Nornetix.Core.Presentation.Skia.Math;
using SkiaSharp;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math
{
    public class OpenGlSurface : IRect
    {
        public SKRect Rect { get; } = new SKRect(-1f, 1f, 1f, -1f);
    }
}
