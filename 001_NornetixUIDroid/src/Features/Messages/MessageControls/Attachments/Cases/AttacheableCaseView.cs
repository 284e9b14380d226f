/*
 * Wraps the case card for one attachable case and shows the view model's Data across the parent's
 * width at the card's own height. The card is added once and this class keeps no reference to
 * update it.
 */
using Android.Content;
using Android.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Cases;

public class AttacheableCaseView : FrameLayout
{
    public AttacheableCaseView(
        [NotNull] Context context,
        AttacheableCaseViewModel item,
        CompositeDisposable subscriptions) : base(context)
    {
        new CaseCardView(context, item.Data, subscriptions)
            .AddInto(this, x => x.WidthOfParent().HeightOfSelf());
    }
}
