/*
 * Builds a pop-up's header bar in a RelativeLayout, with a 32 dp close image at the right and the
 * title centred across the whole bar. The title therefore stays centred whatever the button's
 * width. BindWith then connects the close button to a pop-up fragment and keeps the subscription
 * in the caller's disposables.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.ContentPopUps
{
    /// <summary>
    /// Header of a pop-up: its title centred in the whole width and a close button pinned to the
    /// right edge.
    /// </summary>
    public class PopupToolbarView : RelativeLayout
    {
        public PopupToolbarView(Context context, string title) : base(context.SelfOrCurrent())
        {
            new AppCompatImageView(Context)
                .Make(closeButton =>
                {
                    closeButton.SetColorFilter(ColorGuide.White.AndroidColor());
                    closeButton.SetImageResource(Resource.Drawable.xxx_ic_close);
                    closeButton.Background = new ColorDrawable(ColorGuide.Black.AndroidColor());
                    closeButton.SetScaleType(ImageView.ScaleType.Center);
                })
                .AddInto(this, x => x.Width(32.Dp()).Height(32.Dp()).AtRightOfParent(16.Dp()).MarginTop(8.Dp()).MarginBottom(8.Dp()))
                .As(out AppCompatImageView close);
            Close = close;

            // The title is centred against the parent rather than placed beside the button.
            // Because it is added later, it is drawn above the button.
            new AppCompatTextView(Context) { Text = title }
                .ApplyStyle(LabelStyle.PopupHeader)
                .AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());
        }

        public AppCompatImageView Close { get; }

        /// <summary>
        /// A tap on close takes the pop-up out and tells its host through OnClose.
        /// </summary>
        public PopupToolbarView BindWith(IPopUpFragment popUp, CompositeDisposable subscriptions)
        {
            // PopOut runs before OnClose, so the host hears of the close after the pop-up is taken
            // out. Disposing the given subscriptions ends this handling.
            Close.ObserveClick()
                .Subscribe(_ =>
                {
                    popUp.Self.PopOut();
                    popUp.OnClose?.Invoke();
                })
                .InScopeOf(subscriptions);

            return this;
        }
    }
}
