using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidX.AppCompat.Widget;
using Math = System.Math;

namespace Nornetix.UI.Droid.Features.Search;

/// <summary>
///     Same as FitTopCropImageView. if image width larger than container width and image height larger than image width
///     image center will align with container center.
///     to solve with case like search result of ad list.
/// </summary>
public class CenterTopCropImageView : AppCompatImageView
{
    private Bitmap? bitmap;

    protected CenterTopCropImageView(IntPtr javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public CenterTopCropImageView(Context context) : base(context)
    {
    }

    public CenterTopCropImageView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public CenterTopCropImageView(Context context, IAttributeSet attrs, int defStyleAttr)
        : base(context, attrs, defStyleAttr)
    {
    }

    protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
    {
        base.OnLayout(changed, left, top, right, bottom);

        // Applies a bitmap that was deferred while the view had no size, then clears it so it is
        // applied only once.
        if (bitmap != null)
        {
            SetImageBitmap(bitmap);
            bitmap = null;
        }
    }

    public override void SetImageBitmap(Bitmap bm)
    {
        var width = Width;
        var height = Height;

        // Cropping needs the real view size, so the bitmap is kept until OnLayout runs.
        if (width == 0 || height == 0)
        {
            // The default ImageView width and height == 0,
            // so it wouldn't work if User call CenterTopCropImageView.SetImageBitmap at onCreate,
            // need to call after page loaded to fix
            bitmap = bm;
            return;
        }

        // ImageMatrix only takes effect with the Matrix scale type.
        SetScaleType(ScaleType.Matrix);

        // hold via copy, and modify
        var originMatrix = ImageMatrix;
        // Reset so that an earlier image's transform does not accumulate when the image changes.
        originMatrix!.Reset();

        // if User change image by same CenterTopCropImageView,
        // original set value might work bad since ViewGroup not change,
        // so recalculate every time
        var square = Math.Min(bm.Width, bm.Height);
        var left = bm.Width > width && bm.Width > bm.Height
            ? (int) Math.Round((bm.Width - width) / 2.0)
            : 0;

        var src = new RectF(left, 0, left + square, square);
        var dst = new RectF(0, 0, width, height);

        // ScaleToFit.Start pins the scaled source to the top-left, which keeps the top of the
        // image.
        originMatrix.SetRectToRect(src, dst, Matrix.ScaleToFit.Start);
        ImageMatrix = originMatrix;

        base.SetImageBitmap(bm);
    }
}
