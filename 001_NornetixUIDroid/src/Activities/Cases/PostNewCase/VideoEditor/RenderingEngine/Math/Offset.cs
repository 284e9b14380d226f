/*
 * Gives the top-left corner of one rectangle relative to another's, recomputed on every access. A
 * rect at (150, 80) inside a frame at (100, 50) yields (50, 30).
 */
using Android.App;
using Android.Content.Res;
using Android.Views;
using Nornetix.Core.Presentation.Skia.Math;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math
{
    public class Offset : IPoint
    {
        private readonly IRect rect;
        private readonly IRect frame;

        public Offset(IRect rect, IRect frame)
        {
            this.rect = rect;
            this.frame = frame;
        }

        public SkiaSharp.SKPoint Point => new SkiaSharp.SKPoint(rect.Rect.Left - frame.Rect.Left, rect.Rect.Top - frame.Rect.Top);
    }
}
