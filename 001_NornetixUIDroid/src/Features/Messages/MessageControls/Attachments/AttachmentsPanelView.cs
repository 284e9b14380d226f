using Android.Content;
using Android.Views;
using Android.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments;

/// <summary>
/// Holds the attachments part of a message input: its Content shows only while the editor has any
/// attachment, and the panel gives up its space (Gone) while there is none.
/// </summary>
public class AttachmentsPanelView : FrameLayout
{
    private View content;

    public AttachmentsPanelView(
        [NotNull] Context context,
        AttachmentsEditorViewModel attachments,
        CompositeDisposable subscriptions) : base(context)
    {
        this.BindVisibility(attachments.Any.ObserveOnMainThread(), subscriptions);
    }

    /// <summary>
    /// Replaces the view shown in the panel; it fills the panel's width and takes its own height.
    /// </summary>
    public View Content
    {
        get => content;
        set
        {
            if (content != null)
                RemoveView(content);

            content = value;
            content?.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
        }
    }
}
