/*
 * Draws a two-ring percentage meter as a custom ViewGroup that holds two ProgressBars with layered
 * arc drawables, two percentage labels and a spinner. Initialize reads pixel sizes from styled
 * attributes, builds every child and adds it in drawing order. OnMeasure makes the view square
 * from size by default. OnLayout insets the inner ring inside the outer one and centres the labels
 * and the spinner. SetValue and SetColor update a bar and its label together, and BehaviorFor
 * attaches a MeterBinding that feeds model changes into those setters.
 */
using System.Reactive.Disposables;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Drawables;
using Nornetix.UI.Droid.Helpers;
using Math = System.Math;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// Ring meter with an outer bar and an inner bar drawn as arcs, two stacked
    /// percentage labels centred in the rings, and a spinner that replaces the labels while
    /// loading.
    /// </summary>
    public class MeterView : ViewGroup, IBindable<MeterView, Meter>
    {
        /// <summary>
        /// Default diameter in dp, used when mvSize is not given; GetPx converts it to pixels in
        /// Initialize.
        /// </summary>
        private const int DefaultSizeDp = 166;
        /// <summary>
        /// Default ring thickness in dp; the resolved pixel width is also the fallback for bar
        /// spacing.
        /// </summary>
        private const int BarLineWidthDp = 9;

        /// <summary>
        /// Preferred diameter in pixels; OnMeasure uses it whenever the parent does not fix the
        /// width exactly.
        /// </summary>
        private int size;
        private int barLineWidth;
        /// <summary>
        /// Gap in pixels between the two rings; OnLayout insets the inner bar by barLineWidth plus
        /// this value on every side.
        /// </summary>
        private int barSpacing;

        private ProgressBar outerBar;
        private ProgressBar innerBar;
        private AppCompatTextView outerLabel;
        private AppCompatTextView innerLabel;
        /// <summary>
        /// Default indeterminate spinner shown in place of the labels while loading.
        /// </summary>
        private ProgressBar loader;

        public MeterView(Android.Content.Context context) : base(context)
        {
            Initialize(context, null);
        }

        public MeterView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public ProgressBar OuterBar => outerBar;

        public ProgressBar InnerBar => innerBar;

        public AppCompatTextView OuterLabel => outerLabel;

        public AppCompatTextView InnerLabel => innerLabel;

        public int Size
        {
            get => size;
            set
            {
                size = value;
                RequestLayout();
            }
        }

        /// <summary>
        /// Changing the width reaches only the arcs already inside the current LayerDrawables;
        /// CreateBarDrawable reads barLineWidth again when it builds new bars.
        /// </summary>
        public int BarLineWidth
        {
            get => barLineWidth;
            set
            {
                barLineWidth = value;
                SetBarLineWidth(outerBar, barLineWidth);
                SetBarLineWidth(innerBar, barLineWidth);
                RequestLayout();
            }
        }

        public int BarSpacing
        {
            get => barSpacing;
            set
            {
                barSpacing = value;
                RequestLayout();
            }
        }

        private void Initialize(Android.Content.Context context, IAttributeSet attrs)
        {
            TypedArray attributes = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.MeterView, 0, 0);
            int outerLabelSize, innerLabelSize;
            try
            {
                // These values must be read before the bars are built, because CreateBarDrawable
                // sizes its arcs from barLineWidth.
                size = attributes.GetDimensionPixelSize(Resource.Styleable.MeterView_mvSize, context.GetPx(DefaultSizeDp));
                barLineWidth = attributes.GetDimensionPixelSize(Resource.Styleable.MeterView_mvBarLineWidth, context.GetPx(BarLineWidthDp));
                // Spacing falls back to the line width, so a 9dp line gives a 9dp gap and an inner
                // ring inset by 18dp.
                barSpacing = attributes.GetDimensionPixelSize(Resource.Styleable.MeterView_mvBarSpacing, barLineWidth);
                outerLabelSize = attributes.GetDimensionPixelSize(Resource.Styleable.MeterView_mvLabel1Size, context.GetPx(28));
                innerLabelSize = attributes.GetDimensionPixelSize(Resource.Styleable.MeterView_mvLabel2Size, context.GetPx(18));
            }
            finally
            {
                // Recycling in finally returns the TypedArray even if reading a dimension throws.
                attributes.Recycle();
            }

            outerBar = new ProgressBar(context, null, Android.Resource.Style.WidgetProgressBarHorizontal);
            innerBar = new ProgressBar(context, null, Android.Resource.Style.WidgetProgressBarHorizontal);

            // The horizontal style's default drawable is replaced by arc layers, so each bar draws
            // as a ring.
            outerBar.ProgressDrawable = CreateBarDrawable(Color.ParseColor("#544aa6"));
            innerBar.ProgressDrawable = CreateBarDrawable(Color.ParseColor("#79c969"));

            AddView(outerBar);
            AddView(innerBar);

            var typeface = ResourcesCompat.GetFont(Context, Resource.Font.slackey);

            outerLabel = new AppCompatTextView(context);
            outerLabel.SetTypeface(typeface, TypefaceStyle.Normal);
            // Without font padding, the measured label heights leave out the font's extra top and
            // bottom space, so the stacked labels sit closer in OnLayout.
            outerLabel.SetIncludeFontPadding(false);
            outerLabel.SetTextSize(ComplexUnitType.Px, outerLabelSize);

            innerLabel = new AppCompatTextView(context);
            innerLabel.SetTypeface(typeface, TypefaceStyle.Normal);
            innerLabel.SetIncludeFontPadding(false);
            innerLabel.SetTextSize(ComplexUnitType.Px, innerLabelSize);

            AddView(outerLabel);
            AddView(innerLabel);

            // Added last, so it is drawn above the rings and labels.
            loader = new ProgressBar(Context);
            AddView(loader);
            // The view starts with the labels shown and the spinner hidden.
            SetLoading(false);
        }

        public void SetOuterValue(int value, bool animated)
        {
            SetValue(outerBar, outerLabel, value, animated);
        }

        public void SetInnerValue(int value, bool animated)
        {
            SetValue(innerBar, innerLabel, value, animated);
        }

        public void SetOuterColor(Color color)
        {
           SetColor(outerBar, outerLabel, color);   
        }

        public void SetInnerColor(Color color)
        {
            SetColor(innerBar, innerLabel, color);
        }

        /// <summary>
        /// Swaps the labels for the spinner while loading and swaps them back afterwards; the bars
        /// stay visible either way.
        /// </summary>
        public void SetLoading(bool loading)
        {
            outerLabel.SetVisible(!loading);
            innerLabel.SetVisible(!loading);
            loader.SetVisibleOrGone(loading);
        }

        private static void SetValue(ProgressBar bar, TextView label, int value, bool animated)
        {
            // The animated SetProgress overload exists only from API level 24 (N), so older
            // devices set Progress directly and skip the animation.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
            {
                bar.SetProgress(value, animated);
            }
            else
            {
                bar.Progress = value;
            }

            // No max is set, so the bar keeps ProgressBar's default of 100; a value of 42 fills
            // 42% of the ring, and the label reads "42%".
            label.Text = $"{value}%";
        }

        private static void SetColor(ProgressBar bar, TextView label, Color color)
        {
            // Bars built by CreateBarDrawable hold a LayerDrawable, so the Progress layer is found
            // by id. Only that arc takes the new colour, and the grey background layer keeps its
            // own.
            var drawable = bar.ProgressDrawable is LayerDrawable layerDrawable
                ? layerDrawable.FindDrawableByLayerId(Android.Resource.Id.Progress)
                : bar.ProgressDrawable;
            if (drawable is ArcDrawable arcDrawable)
            {
                arcDrawable.Color = color;
            }

            label.SetTextColor(color);
        }

        /// <summary>
        /// Layers that are not ArcDrawable, or a drawable that is not a LayerDrawable, are left as
        /// they are.
        /// </summary>
        private static void SetBarLineWidth(ProgressBar bar, int lineWidth)
        {
            if (bar.ProgressDrawable is LayerDrawable layerDrawable)
            {
                for (var i = 0; i < layerDrawable.NumberOfLayers; i++)
                {
                    if (layerDrawable.GetDrawable(i) is ArcDrawable drawable)
                        drawable.LineWidth = lineWidth;
                }
            }
        }

        /// <summary>
        /// When the width is not exact, it is size, capped by an AtMost limit. For example, size
        /// 500 with AtMost 400 gives 400, and Unspecified gives 500. The height copies the width
        /// unless the height is exact, so the view is square by default.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width;
            MeasureSpecMode widthMode = View.MeasureSpec.GetMode(widthMeasureSpec);
            if (widthMode == MeasureSpecMode.Exactly)
            {
                width = View.MeasureSpec.GetSize(widthMeasureSpec);
            }
            else
            {
                width = size;
                if (widthMode == MeasureSpecMode.AtMost)
                {
                    width = Math.Min(width, View.MeasureSpec.GetSize(widthMeasureSpec));
                }
            }

            int height;
            MeasureSpecMode heightMode = View.MeasureSpec.GetMode(heightMeasureSpec);
            if (heightMode == MeasureSpecMode.Exactly)
            {
                height = View.MeasureSpec.GetSize(heightMeasureSpec);
            }
            else
            {
                height = width;
                if (heightMode == MeasureSpecMode.AtMost)
                {
                    height = Math.Min(height, View.MeasureSpec.GetSize(heightMeasureSpec));
                }
            }

            SetMeasuredDimension(width, height);

            unchecked
            {
                // Children are measured up to the view's size so that the labels and the spinner
                // get their wrapped sizes; the bars are placed explicitly in OnLayout whatever
                // they measure.
                MeasureChildren(
                    View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.AtMost),
                    View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.AtMost));
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Only differences of l, t, r and b are used, because children are placed in this
            // view's own coordinates. The rings use the width for both sides so they stay
            // circular; if the height is larger, the rings sit at the top while the labels centre
            // on the full height.
            int barSize = r - l;
            int height = b - t;

            outerBar.Layout(0, 0, barSize, barSize);
            int offset = barLineWidth + barSpacing;
            // For example, a 498px width with a 27px line and 27px spacing gives an offset of 54,
            // so the inner bar spans 54 to 444, a 390px square.
            innerBar.Layout(offset, offset, barSize - offset, barSize - offset);

            var x = (barSize - outerLabel.MeasuredWidth) / 2;
            // The two labels are centred vertically as a stack, with innerLabel placed right below
            // outerLabel.
            var y = (height - outerLabel.MeasuredHeight - innerLabel.MeasuredHeight) / 2;
            outerLabel.Layout(x, y, x + outerLabel.MeasuredWidth, y + outerLabel.MeasuredHeight);

            x = (barSize - innerLabel.MeasuredWidth) / 2;
            y += outerLabel.MeasuredHeight;
            innerLabel.Layout(x, y, x + innerLabel.MeasuredWidth, y + innerLabel.MeasuredHeight);

            // The spinner is centred on the square ring area, using barSize for both axes rather
            // than height.
            var cx = (barSize - loader.MeasuredWidth) / 2;
            var cy = (barSize - loader.MeasuredHeight) / 2;

            loader.Layout(cx, cy, cx + loader.MeasuredWidth, cy + loader.MeasuredHeight);
        }

        /// <summary>
        /// The background arc is set to level 10000, the full drawable level, and the progress arc
        /// to 0. The ProgressBar later changes the level of the layer marked with the Progress id,
        /// which is how the ring fills. SetColor uses the same id to find that arc.
        /// </summary>
        private LayerDrawable CreateBarDrawable(Color color, string backgroundColor = "#dedede")
        {
            var progress = new ArcDrawable(-90f, 360f, barLineWidth) { Color = color };
            var background = new ArcDrawable(-90f, 360f, barLineWidth) { Color = Color.ParseColor(backgroundColor) };

            progress.SetLevel(0);
            background.SetLevel(10000);

            // The background is at index 0, so the progress arc draws on top of it.
            var layer = new LayerDrawable(new Drawable[] { background, progress });
            layer.SetId(0, Android.Resource.Id.Background);
            layer.SetId(1, Android.Resource.Id.Progress);

            return layer;
        }

        /// <summary>
        /// The binding's Detach is wrapped in a disposable that InScopeOf ties to s, so the three
        /// property bindings are released along with that scope.
        /// </summary>
        public BehaviorSet<Meter, MeterView> BehaviorFor(Meter viewModel)
        {
            return new BehaviorSet<Meter, MeterView>(viewModel, this)
                .With((m, v, s) =>
                {
                    var binding = new MeterViewExtensions.MeterBinding(v, m);
                    Disposable.Create(() => binding.Detach()).InScopeOf(s);
                });
        }

        public MeterView ApplyStyle(DoubleProgressStyle style)
        {
            // Both rings take the inner style's arc thickness. This must come before the drawables
            // are replaced, because CreateBarDrawable reads barLineWidth when it builds the new
            // arcs.
            BarLineWidth = style.Inner.ArcThickness.Dp().Px;
            // Spacing changes only for small styles; otherwise it keeps its earlier value.
            if (style.IsSmall)
            {
                BarSpacing = 3.Dp().Px;
            }

            ApplyStyle(OuterBar, style.Outer);
            ApplyStyle(InnerBar, style.Inner);

            RequestLayout();

            // Label styling is left to the label extension, which is separate from the bar colours
            // set just above.
            OuterLabel.ApplyStyle(style.Outer.Label);
            InnerLabel.ApplyStyle(style.Inner.Label);

            return this;
        }

        public ProgressBar ApplyStyle(ProgressBar progressBar, CircularProgressStyle style)
        {
            // Replacing the drawable drops any colour set earlier by SetOuterColor or SetInnerColor, so
            // colour the view after styling it.
            progressBar.ProgressDrawable = CreateBarDrawable(
                color: style.Arc.Selected.BackgroundColor.AndroidColorOrTransparent(),
                backgroundColor: "#dedede");
            
            return progressBar;
        }
    }
}
