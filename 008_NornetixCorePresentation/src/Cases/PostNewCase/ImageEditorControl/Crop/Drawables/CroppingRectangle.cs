/*
 * Lets the user pick a crop area over a bitmap. The crop area is a rectangle held in bitmap pixel
 * coordinates and clamped to maxRect. Two touch pipelines act on it: one drags a single corner and
 * the other drags the whole rectangle. Touch points are mapped back into bitmap space through
 * inverseBitmapMatrix, which Draw recomputes on every frame from the image frame, so hit testing
 * and both pipelines depend on an earlier Draw. Each finished drag records Rect in the timelapse,
 * and Undo restores the previously recorded Rect.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.Core.Presentation.Skia.Interaction.Hit;
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;
using Nornetix.Core.Presentation.Skia.Timelapse;
using SkiaSharp;
using System;
using System.Reactive;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Extensions;
using HitResults = Nornetix.Core.Presentation.Skia.Interaction.Hit;


namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.Crop.Drawables
{
    public class CroppingRectangle : IInteractive, IDrawOnCanvas, IInvalidatable
    {
        private readonly InteractiveBitmap image;
        /// <summary>
        /// Inverse of the bitmap-to-screen matrix built in Draw. It maps screen touches into bitmap
        /// pixels and scales the hit tolerance in Hit.
        /// </summary>
        private SKMatrix inverseBitmapMatrix;
        private SKRect maxRect;

        /// <summary>
        /// Length in screen units of each arm of the corner brackets drawn in Draw.
        /// </summary>
        const int Corner = 30;

        private readonly IInteractive resizeHandler;
        private readonly IInteractive moveHandler;

        private TouchPoint resizeStart;
        private SKPoint moveStart;

        /// <summary>
        /// History of committed rectangles: SetRect seeds it with Start, every touch release adds
        /// the current Rect, and Undo steps back.
        /// </summary>
        private readonly ITimelapse<SKRect> timelapse = new InfinitTimelapse<SKRect>();

        public CroppingRectangle(Drawable parent, SKRect maxRect, InteractiveBitmap image)
        {
            this.image = image;
            SetRect(maxRect);

            new TouchPipeline(
                    pressed: point =>
                    {
                        var index = Hit(point).CastTo<HitResults.Corner>().Index;
                        // Keeps the finger's offset from the grabbed corner, so the corner holds
                        // that distance while moving instead of jumping under the finger.
                        resizeStart = new TouchPoint { CornerIndex = index, Offset = point - Corners[index] };
                    },
                    moved: point =>
                    {
                        MoveCorner(resizeStart.CornerIndex, point - resizeStart.Offset);
                    },
                    released: _ =>
                        {
                            timelapse.Set(Rect);
                        }
                )
                .ProcessOnlyWhen(point => Hit(point) is HitResults.Corner)
                .As<ProcessOnlyWhen>(out var resizeCondition)
                .InvalidateOnMove(this)
                .Project(point => inverseBitmapMatrix.MapPoint(point))
                .ConvertToRelative(parent)
                .As<IInteractive>(out resizeHandler);

            new TouchPipeline(
                    pressed: point =>
                    {
                        moveStart = point;
                    },
                    moved: point =>
                    {
                        SKPoint current = point;
                        var delta = new SKPoint(current.X - moveStart.X, current.Y - moveStart.Y);

                        MoveAll(delta);
                        // The delta is taken per step, so the start point advances after each
                        // move. An axis that MoveAll rejects is simply lost for that step.
                        moveStart = current;
                    },
                    released: _ =>
                        {
                            timelapse.Set(Rect);
                        }
                )
                .ProcessOnlyWhen(point => !resizeCondition.Met && Hit(point) is HitResults.Inside)
                .InvalidateOnMove(this)
                .Project(point => inverseBitmapMatrix.MapPoint(point))
                .ConvertToRelative(parent)
                .As<IInteractive>(out moveHandler);
        }

        public SKRect Rect { get; private set; }

        void SetRect(SKRect maxRect)
        {
            this.maxRect = maxRect;
            // The smallest side allowed while resizing is 22% of the shorter side of maxRect; for
            // 1000x800 that is 176.
            minimum = Math.Min(maxRect.Width, maxRect.Height) * 0.22f;

            // Starts 10% in from each edge: for a maxRect of 0,0,1000,800, Rect becomes
            // 100,80,900,720.
            Rect = new SKRect(
                0.9f * maxRect.Left + 0.1f * maxRect.Right, 
                0.9f * maxRect.Top + 0.1f * maxRect.Bottom,
                0.1f * maxRect.Left + 0.9f * maxRect.Right,
                0.1f * maxRect.Top + 0.9f * maxRect.Bottom);

            timelapse.Start(Rect);
        }

        public void OnTouch(TouchActionEventArgs args)
        {
            // Both handlers receive every event, and their conditions decide which one acts.
            resizeHandler.OnTouch(args);
            moveHandler.OnTouch(args);
        }

        public void Draw(SKCanvas canvas)
        {
            IRelativeRect rect = image.ImageFrame;
            // Scales uniformly by the frame's ScaleX and translates to the frame's top-left,
            // turning bitmap pixels into screen coordinates.
            var imageMatrix = SKMatrix.CreateIdentity().PostConcat(SKMatrix.CreateScaleTranslation(
                rect.ScaleX, rect.ScaleX, rect.Frame.Left, rect.Frame.Top));

            SKRect drawnRect = imageMatrix.MapRect(Rect);

            using (var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.White,
                StrokeWidth = 3,
                IsAntialias = true
            })
                canvas.DrawRect(drawnRect, paint);

            new Surroundings
            {
                Background = SKColors.Gray.WithAlpha(190),
                View = rect.Frame,
                Image = drawnRect
            }.Draw(canvas);

            using (var paint = new SKPaint())
            using (var path = new SKPath())
            {
                paint.Style = SKPaintStyle.Stroke;
                paint.Color = SKColors.White;
                paint.StrokeWidth = 7;

                // Each group draws an L-shaped bracket of Corner length at one corner, going
                // clockwise from the top-left.
                path.MoveTo(drawnRect.Left, drawnRect.Top + Corner);
                path.LineTo(drawnRect.Left, drawnRect.Top);
                path.LineTo(drawnRect.Left + Corner, drawnRect.Top);

                path.MoveTo(drawnRect.Right - Corner, drawnRect.Top);
                path.LineTo(drawnRect.Right, drawnRect.Top);
                path.LineTo(drawnRect.Right, drawnRect.Top + Corner);

                path.MoveTo(drawnRect.Right, drawnRect.Bottom - Corner);
                path.LineTo(drawnRect.Right, drawnRect.Bottom);
                path.LineTo(drawnRect.Right - Corner, drawnRect.Bottom);

                path.MoveTo(drawnRect.Left + Corner, drawnRect.Bottom);
                path.LineTo(drawnRect.Left, drawnRect.Bottom);
                path.LineTo(drawnRect.Left, drawnRect.Bottom - Corner);

                canvas.DrawPath(path, paint);
            }

            // Stored last so that the next touches and Hit use the matrix of the frame just drawn.
            imageMatrix.TryInvert(out inverseBitmapMatrix);
        }

        public Subject<Unit> Invalidate { get; set; }

        /// <summary>
        /// Built fresh on each access, in the order top-left, top-right, bottom-right, bottom-left;
        /// Hit and the resize handler rely on these indices.
        /// </summary>
        SKPoint[] Corners =>
            new[]
            {
                new SKPoint(Rect.Left, Rect.Top),
                new SKPoint(Rect.Right, Rect.Top),
                new SKPoint(Rect.Right, Rect.Bottom),
                new SKPoint(Rect.Left, Rect.Bottom)
            };

        public IHitResult Hit(SKPoint point)
        {
            // Converts 50 screen units to bitmap units: with an inverse scale of 2, a point counts
            // as a corner within 100 bitmap pixels.
            var tolerance = inverseBitmapMatrix.ScaleX * 50;

            SKPoint[] corners = Corners;
            // Corners are tested before the interior, so a press near a corner resizes even when
            // it is also inside the rectangle.
            for (int index = 0; index < corners.Length; index++)
            {
                var diff = point - corners[index];
                if ((float) Math.Sqrt(diff.X * diff.X + diff.Y * diff.Y) < tolerance)
                    return new HitResults.Corner(index);
            }

            // The comparisons are strict, so a point lying exactly on an edge counts as Outside.
            if (Corners[0].X < point.X
                && Corners[2].X > point.X
                && Corners[0].Y < point.Y
                && Corners[2].Y > point.Y)
                return new HitResults.Inside();

            return new HitResults.Outside();
        }

        void MoveAll(SKPoint point)
        {
            var rect = Rect;
            var newRect = Rect;

            newRect.Bottom += point.Y;
            newRect.Top += point.Y;
            newRect.Left += point.X;
            newRect.Right += point.X;

            // Each axis is checked on its own. If the shifted rectangle would cross maxRect
            // horizontally, the whole horizontal shift is dropped rather than clamped to the edge,
            // while the vertical shift can still apply. With Rect spanning 100..900 in X, maxRect
            // spanning 0..1000 and a delta of +150, X stays at 100..900.
            if (!(maxRect.Left > newRect.Left) && !(maxRect.Right < newRect.Right))
            {
                rect.Left = newRect.Left;
                rect.Right = newRect.Right;
            }

            if (!(maxRect.Bottom < newRect.Bottom) && !(maxRect.Top > newRect.Top))
            {
                rect.Bottom = newRect.Bottom;
                rect.Top = newRect.Top;
            }

            Rect = rect;
        }

        /// <summary>
        /// SetRect, which the constructor calls, replaces this starting value.
        /// </summary>
        private float minimum = 500f;

        void MoveCorner(int index, SKPoint point)
        {
            var rect = Rect;

            // Dragged edges are first clamped to maxRect and then kept at least minimum away from
            // the opposite edge. For index 0 with Rect 100,80,900,720 and a minimum of 176, a
            // point at -50,600 gives Left = min(max(-50,0), 724) = 0 and Top = min(600, 544) =
            // 544.
            switch (index)
            {
                case 0:
                    rect.Left = Math.Min(Math.Max(point.X, maxRect.Left), rect.Right - minimum);
                    rect.Top = Math.Min(Math.Max(point.Y, maxRect.Top), rect.Bottom - minimum);
                    break;
                case 1:
                    rect.Right = Math.Max(Math.Min(point.X, maxRect.Right), rect.Left + minimum);
                    rect.Top = Math.Min(Math.Max(point.Y, maxRect.Top), rect.Bottom - minimum);
                    break;
                case 2:
                    rect.Right = Math.Max(Math.Min(point.X, maxRect.Right), rect.Left + minimum);
                    rect.Bottom = Math.Max(Math.Min(point.Y, maxRect.Bottom), rect.Top + minimum);
                    break;
                case 3:
                    rect.Left = Math.Min(Math.Max(point.X, maxRect.Left), rect.Right - minimum);
                    rect.Bottom = Math.Max(Math.Min(point.Y, maxRect.Bottom), rect.Top + minimum);
                    break;
            }

            Rect = rect;
        }

        public void Undo()
        {
            // The history steps back first, and Current then supplies the restored rectangle.
            timelapse.Undo();
            Rect = timelapse.Current;
        }

    }
}
