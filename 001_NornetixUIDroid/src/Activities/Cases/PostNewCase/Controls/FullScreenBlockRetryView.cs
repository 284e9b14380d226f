/*
 * Shows a white full-screen layer with a message and a retry button after a failed load. Button
 * taps are forwarded to the Retry stream while the given scope lives. The view starts Gone; its
 * owner makes it visible and may replace the message through Title.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls {

    /// <summary>
    /// Covers the screen after a failed load: a message and a "Try again" button, whose taps come
    /// out of Retry. Hidden until shown; it takes every touch while shown.
    /// </summary>
    public class FullScreenBlockRetryView : FrameLayout {

        readonly AppCompatTextView text;
        readonly Subject<Unit> retry = new Subject<Unit>();

        public FullScreenBlockRetryView(Context context, CompositeDisposable subscriptions, LabelStyle style = null) : base(context) {
            this.Background = new ColorDrawable(Android.Graphics.Color.White);
            // Hidden at first; the owner sets Visibility when it needs the layer.
            this.Visibility = ViewStates.Gone;

            var content = new LinearLayout(this.Context) { Orientation = Orientation.Vertical };
            content.SetGravity(GravityFlags.CenterHorizontal);
            content.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().Gravity(GravityFlags.Center));

            this.text = new AppCompatTextView(this.Context);
            this.text.Text = "Something went wrong.";
            this.text.ApplyStyle(style ?? LabelStyle.LoaderTitle);
            content.AddView(this.text);

            var button = new AppCompatButton(this.Context);
            button.Text = "Try again";
            button.ApplyStyle(ButtonStyle.Primary);
            content.AddView(button);

            // The taps are passed on while the given scope lives.
            button.ObserveClick().Subscribe(_ => this.retry.OnNext(Unit.Default)).InScopeOf(subscriptions);
        }

        /// <summary>
        /// The stream never completes on its own. Its subscribers stop getting taps once the
        /// constructor's scope is disposed.
        /// </summary>
        public IObservable<Unit> Retry => this.retry;

        /// <summary>
        /// Write-only: it replaces the default message text.
        /// </summary>
        public string Title {
            set {
                this.text.Text = value;
            }
        }

        /// <summary>
        /// Returning true consumes every touch that reaches the layer, so views under it cannot be
        /// tapped while it is shown.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e) {
            return true;
        }
    }

}
