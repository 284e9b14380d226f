/*
 * Tints parts of progress and seek bars: the progress layer and background layer of a
 * LayerDrawable, and a seek bar's thumb. Each method wraps the drawable with DrawableCompat, puts
 * the wrapper back where the original was, and then sets the tint list. Nothing changes when the
 * progress drawable is not a LayerDrawable or lacks the layer.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.Core.Graphics.Drawable;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ProgressBarExtensions
    {
        /// <summary>
        /// A horizontal line below the whole block
        /// </summary>
        public static void SetProgressTint(this ProgressBar progressBar, ColorStateList tint)
        {
            const int progressId = global::Android.Resource.Id.Progress;

            if (progressBar.ProgressDrawable is not LayerDrawable layerDrawable) return;

            var drawable = layerDrawable.FindDrawableByLayerId(progressId);

            if (drawable == null) return;

            drawable = DrawableCompat.Wrap(drawable);

            // The wrapper must replace the original layer, or the tint would land on a drawable
            // that is never drawn.
            layerDrawable.SetDrawableByLayerId(progressId, drawable);

            DrawableCompat.SetTintList(drawable, tint);
        }

        /// <summary>
        /// The whole bar area
        /// </summary>
        public static void SetProgressBackgroundTint(this ProgressBar progressBar, ColorStateList tint)
        {
            const int progressId = global::Android.Resource.Id.Background;

            if (progressBar.ProgressDrawable is not LayerDrawable layerDrawable) return;

            var drawable = layerDrawable.FindDrawableByLayerId(progressId);

            if (drawable == null) return;

            drawable = DrawableCompat.Wrap(drawable);

            layerDrawable.SetDrawableByLayerId(progressId, drawable);

            DrawableCompat.SetTintList(drawable, tint);
        }

        public static void SetThumbTint(this SeekBar seekBar, ColorStateList tint)
        {
            // A seek bar with no thumb is left unchanged.
            if (seekBar.Thumb == null) return;

            Drawable thumb = DrawableCompat.Wrap(seekBar.Thumb);

            seekBar.SetThumb(thumb);
            DrawableCompat.SetTintList(thumb, tint);
        }
    }
}
