/*
 * A SkiaSharp canvas view that joins an Android view to a Drawable. The drawable's Invalidate
 * stream triggers a repaint. Each paint updates the drawable's canvas and view sizes before
 * drawing, and each Android touch becomes one TouchActionEventArgs.
 */
using System;
using System.Drawing;
using Android.Views;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using SkiaSharp.Views.Android;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    /// <summary>
    /// Shows a Skia drawable (the image and video editors): paints it over the view, repaints when
    /// it asks to, and hands it the view's touches in view pixels.
    /// </summary>
    public class SkiaView : SKCanvasView
    {
        private readonly Drawable drawable;

        public SkiaView(Drawable drawable) : base(CurrentContext.Instance)
        {
            this.drawable = drawable;
            drawable.Invalidate.Subscribe(_ => Invalidate());
            Touch += OnTouch;
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            // Sizes are set before Draw on every paint, so Draw always sees the sizes of this
            // frame.
            drawable.CanvasSize = e.Info.Size;
            drawable.Width = Width;
            drawable.Height = Height;
            drawable.Draw(e.Surface, e.Info);
        }

        private void OnTouch(object sender, TouchEventArgs e)
        {
            var motion = e.Event;
            // Down and up events of additional fingers map like those of the first finger; every
            // other action, such as cancel, becomes Cancelled.
            var type = motion.ActionMasked switch
            {
                MotionEventActions.Down or MotionEventActions.PointerDown => TouchActionType.Pressed,
                MotionEventActions.Move => TouchActionType.Moved,
                MotionEventActions.Up or MotionEventActions.PointerUp => TouchActionType.Released,
                _ => TouchActionType.Cancelled
            };
            // ActionIndex is the pointer that caused the event. For Move it is always 0, so only
            // the first pointer's position is reported for moves.
            var index = motion.ActionIndex;
            drawable.OnTouch(new TouchActionEventArgs(
                motion.GetPointerId(index),
                type,
                new Point((int)motion.GetX(index), (int)motion.GetY(index)),
                type == TouchActionType.Pressed || type == TouchActionType.Moved));
            // Marked handled so the view goes on receiving the rest of the gesture.
            e.Handled = true;
        }
    }
}
