/*
 * Paints a filled rounded rectangle over the drawable's bounds and, when the border width is
 * positive, a stroked outline on top of it. The colors, border width and corner radius come from
 * the properties.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

public class BackgroundDrawable : Drawable
{
    public bool Round { get; set; }
    
    public override void Draw(Canvas canvas)
    {
        var backgroundPaint = new Paint();
        backgroundPaint.Color = BackgroundColor;
        backgroundPaint.SetStyle(Paint.Style.Fill);

        var borderPaint = new Paint();
        borderPaint.StrokeWidth = BorderWidth.Px;
        borderPaint.Color = BorderColor;
        borderPaint.SetStyle(Paint.Style.Stroke);
        
        // With Round set, the radius is half the shorter side, so bounds of 100 by 40 get radius
        // 20 and the short ends become full semicircles. Otherwise the fixed CornerRadius is used.
        int cornerRadius = Round ? Math.Min(Bounds.Width(), Bounds.Height()) / 2 : CornerRadius.Px;

        canvas.DrawRoundRect(Bounds.Left, Bounds.Top, Bounds.Right, Bounds.Bottom,
            cornerRadius, cornerRadius, backgroundPaint);

        if (BorderWidth.Px > 0)
        {
            // A stroke is centered on its path, so the outline is inset by half its width to stay
            // inside the bounds: a 4 px border is drawn 2 px in from each edge. Integer division
            // drops the odd pixel of an odd width.
            int halfBorderWidth = BorderWidth.Px / 2;
            canvas.DrawRoundRect(Bounds.Left + halfBorderWidth, Bounds.Top + halfBorderWidth,
                Bounds.Right - halfBorderWidth, Bounds.Bottom - halfBorderWidth,
                cornerRadius, cornerRadius, borderPaint);
        }
    }

    public override void SetAlpha(int alpha)
    {
    }

    public override void SetColorFilter(ColorFilter? colorFilter)
    {
    }

    public override int Opacity => -1;
    
    public DevicePoint CornerRadius { get; set; } = 0.Dp();
    
    public DevicePoint BorderWidth { get; set; } = 0.Dp();
    
    public Color BackgroundColor { get; set; } = Color.Transparent;
    
    public Color BorderColor { get; set; } = Color.Transparent;
}
