/*
 * Gates an inner drawing assistant so touches and drawing pass through only while IsEnabled is
 * true. IsEnabled defaults to false, so nothing is forwarded or drawn until a caller enables it.
 */
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Interaction;

namespace Nornetix.Core.Presentation.Skia.Assistances
{
    using SkiaSharp;

    public class EnableableDrawingAssistant : IDrawingAssistant
    {
        private readonly IDrawingAssistant origin;

        public EnableableDrawingAssistant(IDrawingAssistant origin)
        {
            this.origin = origin;
        }

        public void OnTouch(TouchActionEventArgs args)
        {
            if (IsEnabled)
            {
                origin.OnTouch(args);
            }
        }

        public void Draw(SKCanvas canvas)
        {
            if (IsEnabled)
            {
                origin.Draw(canvas);
            }
        }

        public bool IsEnabled { get; set; }
    }
}
