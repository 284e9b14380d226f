/*
 * Wraps a view and adds a 32dp close icon at its top-right corner. Tapping the icon asks the view
 * model to remove the item. The click subscription is stored in the caller's CompositeDisposable.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.AttachmentDecorators
{
    public class WithTopRightCrossView : RelativeLayout
    {
        public WithTopRightCrossView([NotNull] Context context, IRemovable viewModel, CompositeDisposable subscriptions, View innerView, LabelStyle style = null) : base(context)
        {
            innerView.AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            // Falls back to the black cross style when none is given. Only its TextColor is used,
            // as the icon tint.
            style = style ?? LabelStyle.BlackCross;
            var crossView = new IconView(context, Resource.Drawable.baseline_close_24, 32)
            {
                TintColor = style.TextColor,
                Background = new ColorDrawable(ColorGuide.Clear.AndroidColor()),
            };
            // Added after the inner view so the cross is drawn over its corner and receives the
            // taps there.
            crossView.AddInto(this, x => x.Width(32.Dp()).Height(32.Dp()).AtRightOfParent().AtTopOfParent());
            crossView.ObserveClick().Subscribe(_ =>
            {
                viewModel.Remove();
            }).InScopeOf(subscriptions);
        }
    }
}
