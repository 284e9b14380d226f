/*
 * Draws a row of stars into one bitmap, with the first `position` stars in one tint and the rest
 * in another. It also appends a batch of views to a linear layout and then asks for a new layout
 * pass. The two static methods share no state.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers
{
    public static class FilterViewsHelper
    {
        public static Bitmap CreateRatingBitmap(Android.Content.Res.Resources resources, int maxRating, int position)
        {
            var starBitmap = BitmapFactory.DecodeResource(resources, Resource.Drawable.star);
            // The canvas is always five star widths wide, whatever maxRating is. A larger
            // maxRating draws stars past the right edge, and a smaller one leaves blank space.
            var bitmap = Bitmap.CreateBitmap(starBitmap.Width * 5, starBitmap.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            var paint = new Paint(PaintFlags.AntiAlias);
            paint.SetStyle(Paint.Style.Fill);

            for (var i = 0; i < maxRating; i++)
            {
                // SrcIn keeps the star's alpha shape and replaces its colour with the filter
                // colour. For example, maxRating 5 and position 3 tint stars 0–2 with the first
                // colour and stars 3–4 with the second.
                if (i < position)
                {
                    paint.SetColorFilter(new PorterDuffColorFilter("#5c77a2".HexAsColor(), PorterDuff.Mode.SrcIn));
                }
                else
                {
                    paint.SetColorFilter(new PorterDuffColorFilter("#c6c6c6".HexAsColor(), PorterDuff.Mode.SrcIn));
                }

                canvas.DrawBitmap(starBitmap, starBitmap.Width * i, 0, paint);
            }

            return bitmap;
        }

        public static void AddViews(LinearLayout contentView, View[] checkBoxViews)
        {
            foreach (var checkBoxView in checkBoxViews)
            {
                contentView.AddView(checkBoxView);
            }

            contentView.RequestLayout();
        }
    }
}
