/*
 * Builds a full-size overlay with a semi-transparent black backdrop and a white, vertically
 * centred box holding a progress label and a bar. The view starts Gone, so a caller must change
 * Visibility to show it. A 1x1 dp view at the box's centre splits the box, with the label placed
 * above it and the bar below it. Setting Progress updates both the label and the nested bar, whose
 * fill width is a percentage constraint. ShowError rewrites only the label.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Extensions;
using System;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features
{
    public class VideoProcessingProgressBarView : RelativeLayout
    {
        private readonly AppCompatTextView text;
        private readonly ProgressBarView bar;

        /// <summary>
        /// Uses CurrentContext.Instance as the context; a null style falls back to
        /// LabelStyle.LoaderTitle in the main constructor.
        /// </summary>
        public VideoProcessingProgressBarView(LabelStyle style = null)
            : this(CurrentContext.Instance, style)
        {
            
        }

        private string title = "Processing video file";
        public string Title
        {
            get => title;
            set
            {
                // Setting the title resets the shown percentage to 0% even if progress was already
                // set; the stored progress value is not changed.
                title = value;
                text.Text = $"{value}: 0%";
            }
        }

        private Percentage progress;
        public Percentage Progress
        {
            get => progress;
            set
            {
                progress = value;
                // The label shows the exact value, but the bar gets at least 0.001: a value of 0
                // or a negative one becomes 0.001 for the bar only.
                text.Text = $"{title}: {value.ToPercentageFormattedString()}.";
                bar.Progress = new Percentage(value.Value < 0.001 ? 0.001f : value.Value);
            }
        }

        public VideoProcessingProgressBarView(Context context, LabelStyle style = null) : base(context)
        {
            // The overlay itself is neither clickable nor enabled; touches are still swallowed by
            // OnTouchEvent.
            Clickable = false;
            Enabled = false;
            Visibility = ViewStates.Gone;
            
            Background = new global::Android.Graphics.Drawables.ColorDrawable(ColorGuide.Black.WithAlpha(0.3f).AndroidColor());
            
            var box = new RelativeLayout(Context)
            {
                Background = new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.White)
            };
            
            box
                .AddInto(this, x => 
                    x.WidthOfParent()
                        .Height(100.Dp())
                        .HorizontalMargin(40.Dp())
                        .CenterVertical());
        
            var center = new View(Context);
            center.AddInto(
                box,
                x => x.Width(1.Dp()).Height(1.Dp()).CenterInParent());
            
            // This hard-coded text matches the default title; if the default title changes, this
            // text must change too, or the first display will disagree with later updates.
            text = new AppCompatTextView(Context)
            {
                Text = $"Processing video file: 0%"
            };
            text.ApplyStyle(style ?? LabelStyle.LoaderTitle);

            text.AddInto(box,
                x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().Above(center).MarginBottom(4.Dp()));

            bar = new ProgressBarView(Context);
            bar.AddInto(
                box,
                x => x.WidthOfParent().HeightOfSelf().HorizontalMargin(8.Dp()).Below(center).MarginTop(4.Dp()));
        }

        /// <summary>
        /// Consumes every touch it receives, so views beneath the overlay do not react while it is
        /// visible.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
        
        /// <summary>
        /// Only the exception's type name is shown, not its message; the bar and the stored
        /// progress keep their last values.
        /// </summary>
        public void ShowError(Exception exception)
        {
            text.Text = $"Task failed unexpectedly: {exception.GetType().Name}.";
        }
        
        public class ProgressBarView : ConstraintLayout
        {
            public ProgressBarView(Android.Content.Context context) : base(context)
            {
                Background = new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.LightGray);
                
                bar = new Android.Views.View(context)
                {
                    Background = new global::Android.Graphics.Drawables.ColorDrawable(ColorGuide.SoftBlue.AndroidColor())
                };
                
                // The fill starts at zero width and 2 dp high over the light gray track.
                bar.AddInto(
                    this,
                    x => x.Width(new Percent(0)).Height(2.Dp()));
            }

            private Percentage progress;
            public Percentage Progress
            {
                get => progress;
                set
                {
                    progress = value;

                    // Each set builds and applies new constraint parameters, sizing the fill's
                    // width by a Percent of the progress value.
                    new ConstraintLayoutParameters(bar.Id, this)
                        .Width(new Percent(progress.Value))
                        .ApplyTo(this);
                }
            }

            /// <summary>
            /// Assigned in the constructor above and used by each Progress update.
            /// </summary>
            private Android.Views.View bar;
        }
    }
}
