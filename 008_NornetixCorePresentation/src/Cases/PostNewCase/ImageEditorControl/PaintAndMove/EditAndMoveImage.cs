/*
 * Composes the photo editor's canvas from three collections. children holds the InteractiveBitmap,
 * Draws holds user-drawn boxes and paths, and assistants holds the two drawing helpers.
 * CurrentOperation decides which helper is enabled, and None blocks all touch input. Set loads a
 * bitmap and resets drawings and transforms. Rendering either targets the screen, fitting the
 * image into the canvas, or produces EditedBitmap at the bitmap's own pixel size, through the same
 * OnPaintSurface path.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Assistances;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.Core.Presentation.Skia.Math;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove;

public class EditAndMoveImage : Drawable
{
    private readonly BlurBackground imageBackground;
    private readonly Background background;
    private readonly Surroundings surroundings;
    private readonly DrawableCollection children;
    private readonly DrawableCollection assistants;

    public BehaviorSubject<Operation> CurrentOperation { get; } = new BehaviorSubject<Operation>(Operation.None);

    public EditAndMoveImage(CompositeDisposable subscriptions)
    {
        children = new DrawableCollection(this, subscriptions);
        Draws = new DrawableCollection(this, subscriptions);
        assistants = new DrawableCollection(this, subscriptions);
        {
            var boxDrawingAssistant
                = new DrawingAssistant<GrayOutBox>(this, Draws)
                    .WithAbilityToDisable();
            // Each assistant is enabled only for its own operation, so at most one responds to
            // touches at a time.
            CurrentOperation
                .Subscribe(operation => boxDrawingAssistant.IsEnabled = operation == Operation.DrawBox)
                .InScopeOf(subscriptions);
            assistants.Add(boxDrawingAssistant);
        }
        {
            var pathDrawingAssistant
                = new DrawingAssistant<PaintedPath>(this, Draws)
                    .WithAbilityToDisable();
            CurrentOperation
                .Subscribe(operation => pathDrawingAssistant.IsEnabled = operation == Operation.DrawLine)
                .InScopeOf(subscriptions);
            assistants.Add(pathDrawingAssistant);
        }

        MainBitmap = new InteractiveBitmap(this);
        imageBackground = new BlurBackground();
        surroundings = new Surroundings();
        background = new Background { Color = SKColor.Parse("#333333") };
    }

    public DrawableCollection Draws { get; }
    public InteractiveBitmap MainBitmap { get; }

    public SKBitmap EditedBitmap
    {
        get
        {
            var bitmap = new SKBitmap(MainBitmap.Bitmap.Width, MainBitmap.Bitmap.Height);
            var imageLocation = MainBitmap.ImageFrame;
            using var canvas = new SKCanvas(bitmap);
            // The on-screen layout is undone by shifting by minus the frame origin and scaling by
            // 1/ScaleX. For example, with Frame.Left,Top at 0,300 and ScaleX 0.2, content shifts
            // by (0,-300) and grows fivefold. The surroundings and plain background are skipped,
            // so uncovered areas show the blur fill.
            OnPaintSurface(canvas, new SKRect(0, 0, MainBitmap.Bitmap.Width, MainBitmap.Bitmap.Height),
                -imageLocation.Frame.Left, -imageLocation.Frame.Top, 1 / imageLocation.ScaleX);

            return bitmap;
        }
    }

    public override void OnTouch(TouchActionEventArgs args)
    {
        if (CurrentOperation.Value == Operation.None)
            return;
        // Assistants get the touch before children, so an active drawing helper sees the touch
        // before the bitmap's move and scale pipeline.
        assistants.OnTouch(args);
        children.OnTouch(args);
    }

    public void Set(SKBitmap bitmap)
    {
        Draws.Clear();
        children.Clear();
        imageBackground.Bitmap = bitmap;
        MainBitmap.Bitmap = bitmap;
        children.Add(MainBitmap);
        // Setting ViewFrame refits only when the size changed, so ResetMatrix is still needed.
        // BeginTransaction comes last so that this bitmap counts as the state before any later
        // rotation.
        MainBitmap.ViewFrame = CanvasRect;
        MainBitmap.ResetMatrix();
        MainBitmap.BeginTransaction();
    }

    public void Reset()
    {
        // This restores the unrotated bitmap, and then Set clears the drawings and refits the
        // image.
        MainBitmap.UndoRotate();
        Set(MainBitmap.Bitmap);
    }

    public override void Draw(SKSurface surface, SKImageInfo info2)
    {
        MainBitmap.ViewFrame = CanvasRect;

        // The order is plain fill, then image content, then surroundings masking anything drawn
        // outside the image frame.
        background.ReadContext(this).Draw(surface.Canvas);
        OnPaintSurface(surface.Canvas, MainBitmap.ImageFrame.Frame);
        surroundings.View = CanvasRect;
        surroundings.Image = MainBitmap.ImageFrame.Frame;
        surroundings.Background = ImageEditorStyle.Default.BackgroundColor;
        surroundings.Draw(surface.Canvas);
    }

    private void OnPaintSurface(SKCanvas canvas, SKRect imageRect, float transX = 0, float transY = 0, float scale = 1)
    {
        imageBackground.Rect = imageRect;
        imageBackground.Draw(canvas);

        canvas.Save();
        // The same offset and scale are handed to MainBitmap, because its Draw replaces this
        // canvas matrix with its own and must reapply them.
        canvas.SetMatrix(new SKMatrix(
            scale, 0, transX * scale,
            0, scale, transY * scale,
            0, 0, 1));
        MainBitmap.TransX = transX;
        MainBitmap.TransY = transY;
        MainBitmap.Scale = scale;
        children.Draw(canvas);
        Draws.Draw(canvas);
        assistants.Draw(canvas);
        canvas.Restore();
    }

    public void Rotate(bool clockwise)
    {
        MainBitmap.Rotate(clockwise);
        Invalidate.OnNext();
    }

    public void Undo()
    {
        // Transform and Rotate step back the bitmap's matrix history, and other operations undo
        // the last drawn item.
        if (CurrentOperation.Value.IsOneOf(Operation.Transform, Operation.Rotate))
            MainBitmap.Undo();
        else
            Draws.Undo();
        Invalidate.OnNext();
    }

    public enum Operation
    {
        None,
        Transform,
        DrawBox,
        DrawLine,
        Undefined,
        Rotate
    }
}
