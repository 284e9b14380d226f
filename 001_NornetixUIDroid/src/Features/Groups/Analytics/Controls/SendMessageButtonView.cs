/*
 * A compact Android button that lays out a 16dp send icon with a "Send to all" label to its right
 * inside a relative layout. The constructor builds both children, and ApplyStyle tints the icon
 * and styles the label, returning the view for chaining. BehaviorFor ties the view to a
 * text-button view model: the model's title drives the label, and each click on the view runs the
 * model's operation, with both subscriptions held in the behavior set's scope.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    public class SendMessageButtonView : RelativeLayout, IBindable<SendMessageButtonView, ITextButtonViewModelV2>
    {
        /// <summary>
        /// Captured in the constructor through As(out) so ApplyStyle can tint it later.
        /// </summary>
        private readonly AppCompatImageView icon;
        private readonly AppCompatTextView title;
        
        public SendMessageButtonView(Context context = null) : base(CurrentContext.SelfOrCurrent(context))
        {
            // The icon is created and added first because the label is positioned relative to it
            // through LeftToRightOf.
            new AppCompatImageView(Context)
                .Make(x =>
                {
                    x.SetImageResource(Resource.Drawable.img_send);
                    x.SetScaleType(ImageView.ScaleType.FitCenter);
                })
                .As(out icon)
                .AddInto(this, x => x
                    .Width(16.Dp())
                    .Height(16.Dp())
                    .CenterVertical());
            
            // The fixed text is the initial label until the title behavior replaces it; it sizes
            // to its content and sits 8dp right of the icon.
            new AppCompatTextView(Context)
                .Set("Send to all")
                .As(out title)
                .AddInto(this, x => x
                    .WidthOfSelf()
                    .HeightOfSelf()
                    .CenterVertical()
                    .LeftToRightOf(icon, 8.Dp()));
        }
        
        public SendMessageButtonView ApplyStyle(ButtonWithImageStyle style)
        {
            // TintColor is read through Value with no check, so the style must carry a tint color.
            icon.SetColorFilter(style.TintColor.Value.AndroidColor());
            this.title.ApplyStyle(style);
            
            return this;
        }
        public BehaviorSet<ITextButtonViewModelV2, SendMessageButtonView> BehaviorFor(ITextButtonViewModelV2 viewModel)
        {
            return new BehaviorSet<ITextButtonViewModelV2, SendMessageButtonView>(viewModel, this)
                .With(x =>
                {
                    // The model's Title is bound through BindTitle, under the same subscription
                    // scope as the click handler.
                    x.View.title.Behavior(x.ViewModel.Title, x.Subscriptions, new BindTitle());
                    // Clicks anywhere on the view, not only on the icon or label, run the
                    // operation; the subscription lives as long as x.Subscriptions.
                    x.View.ObserveClick().Subscribe(_ => x.ViewModel.Execution.Operation.Run(false)).InScopeOf(x.Subscriptions);
                });
        }
    }
}
