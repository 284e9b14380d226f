/*
 * Wraps an attachment view with overlays that show its upload progress, failure or completion. The
 * constructor lays the caller's view out first and then stacks three nested overlay views on top
 * of it, each matched to the inner view's vertical extent. It subscribes to the view model's state
 * stream and toggles which overlay is visible. The subscription goes into the caller's
 * CompositeDisposable, so its lifetime follows that collection rather than this view.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.AttachmentDecorators
{
    public class UploadingStateView : RelativeLayout
    {
        /// <summary>
        /// Semi-opaque overlay with a centred "Uploading..." label and a spinning indeterminate
        /// progress bar under it.
        /// </summary>
        public class LoadingView : RelativeLayout
        {
            public LoadingView(Context context, LabelStyle customStyle = null) : base(context)
            {
                this.Background = new ColorDrawable(ColorGuide.White.WithAlpha(0.8f).AndroidColor());
                
                var title = new AppCompatTextView(context);
                title.ApplyStyle(customStyle ?? LabelStyle.LoaderTitle);
                title.Text = "Uploading...";
                title.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());
                
                var indicator = new ProgressBar(Context);
                // Keeps the screen awake only while this overlay is shown.
                indicator.KeepScreenOn = true;
                indicator.Indeterminate = true;
                // Placed 8dp below the title, so the label-plus-spinner group sits slightly below
                // the exact centre.
                indicator.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().Below(title, 8.Dp()));
            }

            /// <summary>
            /// Consumes every touch so taps don't reach the inner view while an upload is running.
            /// </summary>
            public override bool OnTouchEvent(MotionEvent e)
            {
                return true;
            }
        }

        /// <summary>
        /// Overlay with a centred error icon and an "Uploading error" label under it, both coloured
        /// from one label style.
        /// </summary>
        public class ErrorView : RelativeLayout
        {
            private readonly AppCompatTextView title;
            private readonly IconView icon;

            public ErrorView(Context context, LabelStyle customStyle = null) : base(context)
            {
                this.Background = new ColorDrawable(ColorGuide.White.WithAlpha(0.8f).AndroidColor());

                var style = customStyle ?? LabelStyle.Warning;
                this.icon = new IconView(context, Resource.Drawable.baseline_error_24, 32);
                // The icon takes the style's text colour so it matches the label below it.
                this.icon.TintColor = style.TextColor;
                this.icon.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());

                this.title = new AppCompatTextView(context);
                this.title.ApplyStyle(style);
                title.Text = "Uploading error";
                title.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().Below(icon, 4.Dp()));
            }
        }

        /// <summary>
        /// Nearly transparent overlay (10% white) with a round white check badge, so the finished
        /// attachment stays visible beneath it.
        /// </summary>
        public class DoneView : RelativeLayout
        {
            private readonly IconView icon;

            public DoneView(Context context, ViewStyle customStyle = null) : base(context)
            {
                this.Background = new ColorDrawable(ColorGuide.White.WithAlpha(0.1f).AndroidColor());

                var style = customStyle ?? UploadingStateStyles.Default.Done;
                this.icon = new IconView(context, Resource.Drawable.baseline_check_circle_24, 28);
                this.icon.MakeOval();
                this.icon.Background = new ColorDrawable(Color.White);
                // Tinted with the style's background colour. Reading .Value means the style must
                // define one.
                this.icon.TintColor = style.BackgroundColor.Value;
                this.icon.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());
            }

            /// <summary>
            /// Swallows touches while the done badge is shown, as the loader does.
            /// </summary>
            public override bool OnTouchEvent(MotionEvent e)
            {
                return true;
            }
        }
        
        public UploadingStateView([NotNull] Context context, IUploadable viewModel, CompositeDisposable subscriptions, View innerView) : base(context)
        {
            // Added first so the overlays added later are drawn above it.
            innerView.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
            
            var loader = new LoadingView(context, UploadingStateStyles.Default.Loader);
            var error = new ErrorView(context, UploadingStateStyles.Default.Error);
            var done = new DoneView(context, UploadingStateStyles.Default.Done);
            // Height 0 plus top and bottom alignment to the inner view makes each overlay span
            // exactly the inner view's height.
            loader.AddInto(this, x => x.WidthOfParent().Height(0.Dp()).TopToTopOf(innerView).BottomToBottomOf(innerView));
            error.AddInto(this, x => x.WidthOfParent().Height(0.Dp()).TopToTopOf(innerView).BottomToBottomOf(innerView));
            done.AddInto(this, x => x.WidthOfParent().Height(0.Dp()).TopToTopOf(innerView).BottomToBottomOf(innerView));

            // Until the first state arrives, all three overlays keep their default Visible state.
            // Marshalling to the main thread is needed because visibility may only change on the
            // UI thread. DistinctUntilChanged skips repeated states, so an InProgress, InProgress
            // sequence updates the views once.
            viewModel.State.OnMainThread().DistinctUntilChanged().Subscribe(e =>
            {
                switch (e)
                {
                    case UploadingState.InProgress:
                    {
                        loader.Visibility = ViewStates.Visible;
                        error.Visibility = ViewStates.Gone;
                        done.Visibility = ViewStates.Gone;
                        break;
                    }

                    case UploadingState.Done:
                    {
                        loader.Visibility = ViewStates.Gone;
                        error.Visibility = ViewStates.Gone;
                        done.Visibility = ViewStates.Visible;
                        break;
                    }

                    case UploadingState.Error:
                    {
                        loader.Visibility = ViewStates.Gone;
                        error.Visibility = ViewStates.Visible;
                        done.Visibility = ViewStates.Gone;
                        break;
                    }

                    // Idle hides every overlay and leaves only the inner view showing.
                    case UploadingState.Idle:
                    {
                        loader.Visibility = ViewStates.Gone;
                        error.Visibility = ViewStates.Gone;
                        done.Visibility = ViewStates.Gone;
                        break;
                    }

                    default:
                        // Any enum value outside the four handled states fails loudly instead of
                        // leaving a stale overlay shown.
                        throw new ArgumentOutOfRangeException(nameof(e), e, null);
                }
            }).InScopeOf(subscriptions);
        }
    }
}
