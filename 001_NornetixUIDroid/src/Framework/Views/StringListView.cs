/*
 * Custom view that lays out a list of char sequences in a row, joined by a divider. It wraps to a
 * new line where the next item would not fit, and an item placed at the start of a line is
 * ellipsized to the full width. Measuring sums item and divider widths when the width is not
 * fixed, then rebuilds a spannable buffer and a StaticLayout from it; drawing and touch handling
 * reuse that layout. Setting strings, divider or gravity requests a new layout, and clickable
 * spans in the items respond to taps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Class = Java.Lang.Class;
using ICharSequence = Java.Lang.ICharSequence;
using Object = Java.Lang.Object;
using ResourceConstant = _Microsoft.Android.Resource.Designer.ResourceConstant;

namespace Nornetix.UI.Droid.Framework.Views
{
    public class StringListView : View
    {
        /// <summary>
        /// Items in display order, replaced as a whole by SetStrings.
        /// </summary>
        private readonly List<ICharSequence> strings = [];
        /// <summary>
        /// Buffer that MakeLayout clears and refills on every build and passes to the StaticLayout.
        /// Touch handling also searches it for clickable spans.
        /// </summary>
        private readonly SpannableStringBuilder text = new SpannableStringBuilder();

        /// <summary>
        /// Called each time the divider is needed: once for its width, and once for every divider
        /// appended.
        /// </summary>
        private Func<ICharSequence> dividerSource;
        private TextPaint textPaint;
        private Layout layout;
        /// <summary>
        /// Only AlignNormal or AlignCenter, set through Gravity.
        /// </summary>
        private Android.Text.Layout.Alignment layoutAlignment = Android.Text.Layout.Alignment.AlignNormal;
        private GravityFlags gravity;

        public StringListView(Context context)
            : base(context)
        {
            Initialize(context, null);
        }

        public StringListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            Resources resources = Resources;
            TypedArray ta = context.ObtainStyledAttributes(attrs, ResourceConstant.Styleable.StringListView);

            // Size, color and font are read at indexes 0, 1 and 2, which must match the attribute
            // order in the styleable. Defaults are 14 dp converted to pixels and black.
            float size = ta.GetDimension(0, 14.0f * resources.DisplayMetrics.Density);
            Color color = ta.GetColor(1, Color.Black);
            Typeface typeface = ta.GetFont(2);
            ta.Recycle();

            textPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                TextSize = size, 
                Color = color,
                Density = resources.DisplayMetrics.Density,
            };

            textPaint.SetTypeface(typeface);
            // Runs after the paint exists, so the view always has a divider source, starting as a
            // single space.
            SetDivider(" ");
        }

        public GravityFlags Gravity
        {
            get
            {
                return gravity;
            }

            set
            {
                gravity = value;
                Android.Text.Layout.Alignment alignment = Android.Text.Layout.Alignment.AlignNormal;

                // Only centered horizontal gravity changes the alignment; left, right and all
                // other values map to AlignNormal. A relayout is requested only when the alignment
                // actually changes.
                if ((gravity & GravityFlags.HorizontalGravityMask) == GravityFlags.CenterHorizontal)
                {
                    alignment = Android.Text.Layout.Alignment.AlignCenter;
                }

                if (layoutAlignment != alignment)
                {
                    layoutAlignment = alignment;
                    RequestLayout();
                }
            }
        }

        public void SetStrings(IEnumerable<ICharSequence> strs)
        {
            strings.Clear();
            // The items are copied into the list, so later changes to the caller's sequence do not
            // affect the view until SetStrings is called again.
            strings.AddRange(strs);
            RequestLayout();
        }

        public void SetStrings(params ICharSequence[] strs)
        {
            SetStrings(strs.AsEnumerable());
        }

        public void SetDivider(string str)
        {
            // The Java string is created once here, so every use returns the same object. A null
            // argument becomes an empty divider.
            Java.Lang.String divider = new Java.Lang.String(str ?? string.Empty);
            SetDividerFormatted(() => { return divider; });
        }

        public void SetDividerFormatted(Func<ICharSequence> source)
        {
            dividerSource = source;
            RequestLayout();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Handling clicks.
            MotionEventActions action = e.Action;

            if (action == MotionEventActions.Down || action == MotionEventActions.Up)
            {
                int x = (int)e.GetX();
                int y = (int)e.GetY();

                // Layout coordinates start at the top-left padding, matching the translation in
                // OnDraw. Unlike a TextView, there is no scroll offset to add.
                x -= PaddingLeft;
                y -= PaddingTop;

                int line = layout.GetLineForVertical(y);

                // The line found for y is the nearest one even beyond the text, so the point is
                // checked against that line's bounds before its offset is used.
                if ((y >= layout.GetLineTop(line)) && (y <= layout.GetLineBottom(line)) && (x >= layout.GetLineLeft(line)) && (x <= layout.GetLineRight(line)))
                {
                    int offset = layout.GetOffsetForHorizontal(line, x);
                    Object[] link = text.GetSpans(offset, offset, Class.FromType(typeof(ClickableSpan)));

                    if (link.Length > 0)
                    {
                        // Down is consumed over a span so the up event reaches this view; only the
                        // up event runs the click.
                        if (action == MotionEventActions.Up)
                        {
                            ((ClickableSpan)link[0]).OnClick(this);
                        }

                        return true;
                    }
                }
            }

            return base.OnTouchEvent(e);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Taking interested here under the assumption that the StringListView always works with definite size.
            MeasureSpecMode widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            int widthSize = MeasureSpec.GetSize(widthMeasureSpec);

            MeasureSpecMode heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            int heightSize = MeasureSpec.GetSize(heightMeasureSpec);

            // Measure
            int width;
            int height;

            if (widthMode == MeasureSpecMode.Exactly)
            {
                width = widthSize;
            }
            else
            {
                // Measure the width for every items.
                int textWidth = strings.Select(s => (int)Math.Ceiling(Android.Text.Layout.GetDesiredWidth(s, textPaint))).Sum();
                int dividerWidth = (int)Math.Ceiling(Android.Text.Layout.GetDesiredWidth(GetDividerInstance(), textPaint));
                // One divider sits between each pair of items. Three items of 40 px with a 5 px
                // divider give 120 + 10 = 130 px before padding.
                int dividerTotalWidth = (strings.Count > 0 ? strings.Count - 1 : 0) * dividerWidth;

                width = textWidth + dividerTotalWidth;
                width += PaddingLeft + PaddingRight;
                width = Math.Max(width, SuggestedMinimumWidth);

                // AtMost caps the natural width at the offered size. Unspecified keeps the natural
                // width.
                if (widthMode == MeasureSpecMode.AtMost)
                {
                    width = Math.Min(widthSize, width);
                }
            }

            if (heightMode == MeasureSpecMode.Exactly)
            {
                height = heightSize;
                // The layout is built even for an exact height, because OnDraw and OnTouchEvent
                // read it.
                layout = MakeLayout(width - PaddingLeft - PaddingRight);
            }
            else
            {
                // Measure the height against the definite width.
                layout = MakeLayout(width - PaddingLeft - PaddingRight);
                // An empty buffer gives zero text height instead of the height of one empty line.
                height = layout.TextFormatted.Length() > 0 ? layout.Height : 0;

                height += PaddingTop + PaddingBottom;
                height = Math.Max(height, SuggestedMinimumHeight);

                if (heightMode == MeasureSpecMode.AtMost)
                {
                    height = Math.Min(heightSize, height);
                }
            }

            SetMeasuredDimension(width, height);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // If measure has not built a layout yet, it is built here from the
            // current width.
            if (layout == null)
            {
                layout = MakeLayout(Width - PaddingLeft - PaddingRight);
            }

            canvas.Save();
            // Clips to the padded content box so lines past the measured height are cut off, then
            // moves the origin to where the layout's coordinates begin.
            canvas.ClipRect(PaddingLeft, PaddingTop, Width - PaddingRight, Height - PaddingBottom);
            canvas.Translate(PaddingLeft, PaddingTop);
            layout.Draw(canvas);
            canvas.Restore();
        }

        /// <summary>
        /// Fills lines greedily, with textWidth tracking the current line's width in pixels.
        /// Example with width 100, divider 5 and items 60, 30, 20: 60 starts line one; 60 + 5 + 30
        /// = 95 fits; 95 + 5 + 20 = 120 does not, so 20 begins line two.
        /// </summary>
        private Layout MakeLayout(int width)
        {
            int textWidth = 0;

            int dividerWidth = (int)Math.Ceiling(Android.Text.Layout.GetDesiredWidth(GetDividerInstance(), textPaint));

            text.Clear();
            text.ClearSpans();

            foreach (ICharSequence s in strings)
            {
                int sWidth = (int)Math.Ceiling(Android.Text.Layout.GetDesiredWidth(s, textPaint));

                // Begin a new line.
                if (textWidth >= width)
                {
                    text.Append("\n");
                    textWidth = 0;
                }
                
                // If we are at the left of the line.
                if (textWidth == 0)
                {
                    // The item is ellipsized to the full width, but textWidth adds its unshortened
                    // width, so an overlong item pushes the next one onto a fresh line.
                    ICharSequence ellipsized = TextUtils.EllipsizeFormatted(s, textPaint, width - textWidth, TextUtils.TruncateAt.End);
                    text.AppendFormatted(ellipsized);
                    textWidth += sWidth;
                }
                else
                {
                    // When divider and the new sentence fits.
                    if (textWidth + dividerWidth + sWidth <= width)
                    {
                        text.AppendFormatted(GetDividerInstance());
                        text.AppendFormatted(s);
                        textWidth += dividerWidth + sWidth;
                    }
                    else
                    {
                        // Begin a new line and apply the text
                        text.Append("\n");
                        textWidth = 0;
                        // textWidth is 0 here, so the item may use the whole width.
                        ICharSequence ellipsized = TextUtils.EllipsizeFormatted(s, textPaint, width - textWidth, TextUtils.TruncateAt.End);
                        text.AppendFormatted(ellipsized);
                        textWidth += sWidth;
                    }
                }
            }

            // A spacing multiplier of 1 and extra spacing of 0 keep the font's own line spacing.
            // Passing false for includePad drops the extra top and bottom padding.
            return new StaticLayout(text, textPaint, width, layoutAlignment, 1.0f, 0.0f, false);
        }

        private ICharSequence GetDividerInstance()
        {
            return dividerSource();
        }
    }
}
