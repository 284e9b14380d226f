/*
 * Hosts a bitmap and a CroppingRectangle as drawable children and produces the cropped result. Set
 * must run before touches, drawing or CroppedBitmap are used, because it creates CroppingRect. The
 * rectangle's limits are the bitmap's pixel bounds, so its Rect serves directly as the source area
 * of the crop. Reset calls Set again with the same bitmap, which gives a new rectangle and a fresh
 * undo history.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.Crop.Drawables;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;
using SkiaSharp;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Interaction;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.Crop
{
    public class ImageCropper : Drawable
    {
        private readonly DrawableCollection children;
        private readonly InteractiveBitmap image;
        private SKBitmap bitmap;

        public CroppingRectangle CroppingRect { get; private set; }

        public ImageCropper(CompositeDisposable subscriptions)
        {
            children = new DrawableCollection(this, subscriptions);
            image = new InteractiveBitmap(this);
        }

        public void Set(SKBitmap copy)
        {
            bitmap = copy;
            CroppingRect = new CroppingRectangle(this, new SKRect(0, 0, bitmap.Width, bitmap.Height), image);
            image.Bitmap = copy;
            image.ResetMatrix();

            children.Clear();
            children.Add(image);
            children.Add(CroppingRect);
        }

        public SKBitmap CroppedBitmap
        {
            get
            {
                SKRect cropTo = CroppingRect.Rect;
                // The size is truncated to whole pixels: an 800.6 by 640.2 crop gives an 800 by
                // 640 bitmap.
                var result = new SKBitmap((int) cropTo.Width, (int) cropTo.Height);
                var dest = new SKRect(0, 0, cropTo.Width, cropTo.Height);
                var source = new SKRect(cropTo.Left, cropTo.Top, cropTo.Right, cropTo.Bottom);

                using (var canvas = new SKCanvas(result))
                {
                    canvas.DrawBitmap(bitmap, source, dest);
                    return result;
                }
            }
        }

        public override void OnTouch(TouchActionEventArgs args)
        {
            CroppingRect.OnTouch(args);
        }

        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            SKCanvas canvas = surface.Canvas;
            canvas.Clear(ImageEditorStyle.Default.BackgroundColor);
            // Updated before drawing so that the image frame, which CroppingRectangle uses to
            // place itself, follows the current canvas.
            image.ViewFrame = CanvasRect;

            children.Draw(canvas);
        }

        public void Undo()
        {
            CroppingRect.Undo();
        }

        public void Reset()
        {
            Set(bitmap);
        }
    }
}
