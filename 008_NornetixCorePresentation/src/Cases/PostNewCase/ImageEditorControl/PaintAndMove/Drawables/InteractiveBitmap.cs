/*
 * Holds the photo being edited together with a history of transform matrices, and draws it through
 * the current matrix. Touches count only when they land on the bitmap, and two-finger gestures
 * pivot and scale it around one finger. Rotation replaces the bitmap with a turned copy while
 * remembering the pre-rotation bitmap until BeginTransaction. The owning drawable supplies TransX,
 * TransY and Scale, which Draw folds in because it replaces the canvas matrix.
 */
using System.Reactive;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.Core.Presentation.Skia.Interaction.Hit;
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;
using Nornetix.Core.Presentation.Skia.Interaction.Transformations;
using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.Core.Presentation.Skia.Timelapse;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;

public class InteractiveBitmap : IDrawOnCanvas, IInteractive, IInvalidatable
{
    private readonly IInteractive touchHandler;
    private readonly MaintainHistory history;
    private SKRect viewFrame;
    private SKBitmap origin;
    private readonly ITimelapse<SKMatrix> matrix = new InfinitTimelapse<SKMatrix>();

    public Subject<Unit> Invalidate { get; set; } = new Subject<Unit>();
    public float Scale { get; set; } = 1;

    public InteractiveBitmap(Drawable parent)
    {
        matrix.Start(SKMatrix.CreateIdentity());
        touchHandler = new TouchPipeline(
                moved: _ => { Manipulate(inProgress: true); },
                released: _ => { Manipulate(inProgress: false); })
            .MaintainHistory()
            .As(out history)
            .InvalidateOnEachStep(this)
            .ProcessOnlyWhen(location => Hit(location) is Inside)
            .ConvertToRelative(parent);
    }

    public SKBitmap Bitmap { get; set; }

    public void OnTouch(TouchActionEventArgs args) => touchHandler.OnTouch(args);

    public void Undo()
    {
        matrix.Undo();
    }

    /// <summary>
    /// Maps the touch back into bitmap pixel space through the inverted matrix. A matrix that
    /// cannot be inverted, such as one with zero scale, reports a miss.
    /// </summary>
    private IHitResult Hit(SKPoint location)
    {
        if (matrix.Current.TryInvert(out var inverted))
        {
            var rect = new SKRect(0, 0, Bitmap.Width, Bitmap.Height);
            var point = inverted.MapPoint(location);
            if (!rect.Contains(point))
                return new Outside();
            return new Inside();
        }

        return new Outside();
    }

    private void Manipulate(bool inProgress)
    {
        var touches = history.AllTouches;
        var scaleRotate = SKMatrix.CreateIdentity();
        if (touches.Length >= 2)
        {
            // The moving finger becomes the end, and the other finger becomes the pivot. If touch
            // 0 moved, index is 1, so touch 1 is the centre and touch 0's old and new points set
            // the scale and rotation. A single touch leaves scaleRotate at identity, so the bitmap
            // is not panned.
            var index = touches[0].NewPoint != touches[0].PreviousPoint ? 1 : 0;
            var newCenter = touches[index].NewPoint;
            var newEnd = touches[1 - index].NewPoint;
            scaleRotate = new ScaleRotate(touches[1 - index].PreviousPoint, newEnd, newCenter).Matrix;
        }

        // Each step composes onto the already-updated current matrix, so the gesture builds up in
        // small increments. Moves replace the current entry with Reset, and only the release
        // commits with Set.
        var newTransform = matrix.Current.PostConcat(scaleRotate);
        if (inProgress)
            matrix.Reset(newTransform);
        else
            matrix.Set(newTransform);
    }

    public void Rotate(bool clockwise)
    {
        // Width and height swap. Clockwise, the canvas shifts right by the new width before
        // turning 90 degrees. A 400x300 bitmap becomes 300x400, and its old top-left pixel lands
        // at (300,0).
        var newBitmap = new SKBitmap(Bitmap.Height, Bitmap.Width);
        using (var canvas = new SKCanvas(newBitmap))
        {
            canvas.Translate(clockwise ? newBitmap.Width : 0, clockwise ? 0 : newBitmap.Height);
            canvas.RotateDegrees(clockwise ? 90 : -90);
            canvas.DrawBitmap(Bitmap, 0, 0);
        }

        // Only the first rotation since BeginTransaction is recorded, so UndoRotate returns
        // straight to the unrotated bitmap, however many turns were made.
        if (origin == null)
            origin = Bitmap;
        Bitmap = newBitmap;
        ResetMatrix();
    }

    public void UndoRotate()
    {
        if (origin != null)
        {
            Bitmap = origin;
            ResetMatrix();
        }
    }

    public void BeginTransaction()
    {
        origin = null;
    }

    public float TransX { get; set; }
    public float TransY { get; set; }

    public SKRect ViewFrame
    {
        get => viewFrame;
        set
        {
            // Only the size is compared and the frame is stored at the origin. A frame that moves
            // without resizing keeps the user's transform, while a resize refits the bitmap and
            // drops it.
            if (viewFrame.Width != value.Width || viewFrame.Height != value.Height)
            {
                viewFrame = new SKRect(0, 0, value.Width, value.Height);
                SetMainBitmapMatrix();
            }
        }
    }

    public IRelativeRect ImageFrame => new AspectFitRelativeRect(viewFrame, Bitmap);

    private void SetMainBitmapMatrix()
    {
        var relativeRect =
            new AutoAspectRelativeRect(new AspectFitRelativeRect(viewFrame, Bitmap).Frame, Bitmap);
        // This centres the aspect-fit frame in the view. For a 400x800 view and a 400x300 fitted
        // frame, the translation is (200-200, 400-150) = (0, 250).
        matrix.Start(new SKMatrix(
            relativeRect.ScaleX, 0, viewFrame.MidX - (relativeRect.Frame.Width / 2),
            0, relativeRect.ScaleY, viewFrame.MidY - (relativeRect.Frame.Height / 2),
            0, 0, 1));
    }

    public void ResetMatrix()
    {
        SetMainBitmapMatrix();
    }

    public void Draw(SKCanvas canvas)
    {
        var scale = Scale;
        var transX = TransX;
        var transY = TransY;

        using var paint = new SKPaint();
        paint.IsAntialias = true;
        canvas.Save();
        var matrix = this.matrix;
        // SetMatrix replaces the matrix that the caller set, so the outer transform is applied
        // here by hand. With Scale 0.5, TransX -100 and a current TransX of 150, the result is
        // (150-100)*0.5 = 25.
        var scaledMatrix = new SKMatrix(
            matrix.Current.ScaleX * scale, matrix.Current.SkewX * scale, (matrix.Current.TransX + transX) * scale,
            matrix.Current.SkewY * scale, matrix.Current.ScaleY * scale, (matrix.Current.TransY + transY) * scale,
            0, 0, 1);
        canvas.SetMatrix(scaledMatrix);
        canvas.DrawBitmap(Bitmap, 0, 0, paint);
        canvas.Restore();
    }
}
