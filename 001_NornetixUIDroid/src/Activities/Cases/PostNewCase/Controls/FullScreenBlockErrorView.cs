/*
 * Covers its area with an opaque white panel that shows a centered message label, and consumes
 * touches that reach it so views beneath it don't receive them. The label shows a placeholder
 * until the view model's Error stream emits. After that, each emitted value replaces the text. The
 * Title setter writes to the same label, so whichever write comes last wins.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls {

    public class FullScreenBlockErrorView : RelativeLayout {

        readonly AppCompatTextView text;

        public FullScreenBlockErrorView(Context context, IWithError viewModel, CompositeDisposable subscriptions, LabelStyle style = null) : base(context) {
            this.Background = new ColorDrawable(Android.Graphics.Color.White);
            this.text = new AppCompatTextView(this.Context);
            this.text.Text = "Error popped out...";
            this.text.ApplyStyle(style ?? LabelStyle.LoaderTitle);
            this.text.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().CenterVertical());

            // The subscription is passed to the caller's subscriptions collection through
            // InScopeOf, so its lifetime is managed there rather than by this view.
            viewModel.Error.Subscribe(error => this.text.Text = error).InScopeOf(subscriptions);
        }

        public string Title {
            set {
                this.text.Text = value;
            }
        }

        public override bool OnTouchEvent(MotionEvent e) {
            return true;
        }
    }

}
