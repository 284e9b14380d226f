/*
 * Draws a circular progress gauge: a horizontal ProgressBar whose progress drawable is two
 * ArcDrawable layers, with a large percentage label and a smaller title stacked in its middle.
 * Initialize builds the three children once, and Percent keeps the bar and the value label in
 * step. OnMeasure sizes the view and its children from the width, and OnLayout stacks the two
 * labels on either side of the bar's centre line.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content.Resources;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Drawables;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class ArcProgressView : ViewGroup
    {
        private const float DefaultWidthDp = 112f;

        private ProgressBar bar;
        private AppCompatTextView valueLabel;
        private AppCompatTextView titleLabel;
        /// <summary>
        /// Stroke thickness in pixels, from 8 dp; OnMeasure subtracts it from the radius so the
        /// labels stay inside the arc's inner edge.
        /// </summary>
        private int lineWidth;

        public ArcProgressView(Context context) : base(context)
        {
            Initialize(context);
        }

        public ArcProgressView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            lineWidth = context.GetPx(8f);

            // The two ArcDrawables share angles and stroke width and differ only in colour: grey
            // for the track, purple for the fill.
            bar = new ProgressBar(context, null, Android.Resource.Attribute.ProgressBarStyleHorizontal)
            {
                ProgressDrawable = DrawableFactory.ProgressBar(
                    new ArcDrawable(135, 270, lineWidth) { Color = Color.ParseColor("#dedede") },
                    new ArcDrawable(135, 270, lineWidth) { Color = Color.ParseColor("#5747A7") }),
            };

            valueLabel = new AppCompatTextView(context)
            {
                Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal
            };
            valueLabel.SetIncludeFontPadding(false);
            valueLabel.SetTextColor(Color.ParseColor("#5747A7"));
            valueLabel.SetTextSize(ComplexUnitType.Dip, 28f);
            valueLabel.SetTypeface(ResourcesCompat.GetFont(context, Resource.Font.gotham_bold), TypefaceStyle.Bold);

            titleLabel = new AppCompatTextView(context)
            {
                Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal
            };
            titleLabel.SetTextColor(Color.ParseColor("#333333"));
            titleLabel.SetTextSize(ComplexUnitType.Dip, 12f);
            titleLabel.SetTypeface(ResourcesCompat.GetFont(context, Resource.Font.gotham_bold), TypefaceStyle.Normal);

            // Added in this order so the labels draw over the bar; the MatchParent params do not
            // set sizes, because OnMeasure measures every child with exact specs.
            AddView(bar, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            AddView(valueLabel, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            AddView(titleLabel, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));

            // Runs the setter so the label reads "0%" from the start.
            Percent = 0;
        }

        public ProgressBar Bar => bar;

        public TextView Value => valueLabel;

        public TextView Title => titleLabel;

        public int Percent
        {
            get => bar.Progress;
            set
            {
                // The bar holds the value, and the getter reads it back from there; the label
                // shows the value as given.
                bar.Progress = value;
                valueLabel.Text = $"{value}%";
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var widthSize = MeasureSpec.GetSize(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var heightSize = MeasureSpec.GetSize(heightMeasureSpec);

            int width, height;
            if (widthMode == MeasureSpecMode.Exactly)
            {
                width = widthSize;
            }
            else
            {
                // Without an exact width: 112 dp plus horizontal padding, raised to the suggested
                // minimum, capped at the offered size only under AtMost.
                width = Context.GetPx(DefaultWidthDp);
                width += PaddingLeft + PaddingRight;
                width = System.Math.Max(width, SuggestedMinimumWidth);

                if (widthMode == MeasureSpecMode.AtMost)
                {
                    width = System.Math.Min(widthSize, width);
                }
            }

            if (heightMode == MeasureSpecMode.Exactly)
            {
                height = heightSize;
            }
            else
            {
                // Covers the circle's top half (radius = width / 2) plus √2/2 of the radius below
                // the centre; width 300 gives ceil(150 × 1.7071) = 257.
                height = (int)System.Math.Ceiling(width / 2f * (1 + System.Math.Sqrt(2) / 2));
                height += PaddingTop + PaddingBottom;
                height = System.Math.Max(height, SuggestedMinimumHeight);

                if (heightMode == MeasureSpecMode.AtMost)
                {
                    height = System.Math.Min(heightSize, height);
                }
            }

            SetMeasuredDimension(width, height);

            // The bar is always a square of the view's width, whatever height was chosen.
            bar.Measure(
                MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly),
                MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly));

            // Half the side of a square inscribed in the arc's inner circle; each label is one
            // side wide and half a side tall, so the stacked pair fills it. Width 300 with
            // lineWidth 24 gives (150 − 24) / 1.414 ≈ 89.1, so labels of 179 × 90.
            var labelRadius = (width / 2f - lineWidth) / (float)System.Math.Sqrt(2f);
            var labelWidth = MeasureSpec.MakeMeasureSpec((int)System.Math.Ceiling(2f * labelRadius), MeasureSpecMode.Exactly);
            var labelHeight = MeasureSpec.MakeMeasureSpec((int)System.Math.Ceiling(labelRadius), MeasureSpecMode.Exactly);

            valueLabel.Measure(labelWidth, labelHeight);
            titleLabel.Measure(labelWidth, labelHeight);
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            var width = right - left;

            bar.Layout(0, 0, bar.MeasuredWidth, bar.MeasuredHeight);

            var valueLabelWidth = valueLabel.MeasuredWidth;
            var valueLabelHeight = valueLabel.MeasuredHeight;
            // The value label's bottom edge sits on y = width / 2, the bar's centre, and bottom
            // gravity keeps the digits on that line.
            valueLabel.Layout(
                (int)System.Math.Ceiling((width - valueLabelWidth) / 2f),
                (int)System.Math.Ceiling(width / 2f - valueLabelHeight),
                (int)System.Math.Ceiling((width + valueLabelWidth) / 2f),
                (int)System.Math.Ceiling(width / 2f));

            var titleLabelWidth = titleLabel.MeasuredWidth;
            var titleLabelHeight = titleLabel.MeasuredHeight;
            // The title starts on the same centre line, just under the percentage.
            titleLabel.Layout(
                (int)System.Math.Ceiling((width - titleLabelWidth) / 2f),
                (int)System.Math.Ceiling(width / 2f),
                (int)System.Math.Ceiling((width + titleLabelWidth) / 2f),
                (int)System.Math.Ceiling(width / 2f + titleLabelHeight));
        }
    }
}
