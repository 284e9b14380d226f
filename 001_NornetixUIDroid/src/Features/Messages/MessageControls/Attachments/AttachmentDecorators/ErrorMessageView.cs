/*
 * Swaps this container's content between a wrapped view and a full-screen error view, based on the
 * view model's error stream. Each time the error text changes, the children are cleared and
 * exactly one of the two views is added to fill the container.
 */
using System;
using Android.Content;
using Android.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.AttachmentDecorators;

public class ErrorMessageView : FrameLayout
{
    public ErrorMessageView(
        [NotNull] Context context,
        IWithError viewModel,
        CompositeDisposable subscriptions,
        Android.Views.View innerView) : base(context){
        // Keeps at least 50 by 100 dp of space even when the child measures smaller.
        this.SetMinimumWidth(50.Dp().Px);
        this.SetMinimumHeight(100.Dp().Px);
        // The error view is created once up front and re-added on each error instead of being
        // rebuilt.
        var error = new FullScreenBlockErrorView(context, viewModel, subscriptions);
        viewModel.Error
            .DistinctUntilChanged()
            .Subscribe(e =>
            {
                // Clearing first leaves a single child; without it, switching between the two
                // views would stack them.
                this.RemoveAllViews();
                
                if (e.IsNullOrWhiteSpaceString())
                {
                    innerView.AddInto(this, x => x.WidthOfParent().HeightOfParent());
                    return;
                }
                
                error.AddInto(this, x => x.WidthOfParent().HeightOfParent());
            })
            .InScopeOf(subscriptions);
    }
}
