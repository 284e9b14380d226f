/*
 * Builds the header bar of a modal dialog: a centred title label and a black square close button
 * tinted white at the right edge. The factory For wires the close button to the view model's modal
 * handle and copies its title, while the other constructors let a caller pass any back action.
 * Each tap on the close button runs that action, and the click subscription is scoped to the given
 * subscription set.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Android.Graphics.Drawables;
using Android.Views;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public class DialogHeaderView : RelativeLayout
    {
        /// <summary>
        /// Label kept so Title can read and write its text; it is assigned through As(out title) at
        /// the end of the constructor chain.
        /// </summary>
        private readonly AppCompatTextView title;

        public static DialogHeaderView For<T>(T vm) where T : IModalViewModel, ITitleProvider
        {
            // The handle is read on each tap, so a null ModalHandle makes the tap do nothing;
            // Title is read only once here, so later changes on the view model are not shown.
            return new DialogHeaderView(() => vm.ModalHandle?.Close())
            {
                Title = vm.Title
            };
        }

        public DialogHeaderView(Action back)
            : this(CurrentContext.Instance, ReactiveContext.FromContext(), back)
        {
        }

        public DialogHeaderView(Context context, CompositeDisposable subscriptions, Action back) : base(context)
        {
            new AppCompatImageView(context)
                .Make(closeButton =>
                {
                    closeButton.SetColorFilter(ColorGuide.White.AndroidColor());
                    closeButton.SetImageResource(Resource.Drawable.xxx_ic_close);
                    closeButton.Background = new ColorDrawable(ColorGuide.Black.AndroidColor());
                    closeButton.SetScaleType(ImageView.ScaleType.Center);
                    closeButton.ObserveClick().Subscribe(_ => back()).InScopeOf(subscriptions);
                })
                .AddInto(this, x => x.Width(32.Dp()).Height(32.Dp()).AtRightOfParent(16.Dp()).MarginTop(8.Dp()).MarginBottom(8.Dp()));

            new AppCompatTextView(context)
                .ApplyStyle(LabelStyle.PopupHeader)
                .AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent())
                .As(out title);
        }

        public string Title
        {
            get => title.Text;
            set => title.Text = value;
        }
    }
}
