using Android.Content;
using Android.Views;
using JetBrains.Annotations;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.AttachmentDecorators;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Cases;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Videos;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.LinearLayoutExtensions;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments;

/// <summary>
/// The attachments being edited for a message, one list per kind (evidences, polls, videos,
/// images, cases): each attachment shows its upload state and a cross that removes it, and the
/// lists follow the editor's collections as items are added and removed.
/// </summary>
public class EditableAttachmentsListView : VerticalStackView
{
    public EditableAttachmentsListView(
        [NotNull] Context context,
        AttachmentsEditorViewModel attachments,
        CompositeDisposable subscriptions) : base(context)
    {
        // Each kind gets a stack of its own: a stack bound to a collection inserts its items after
        // the children it had when bound, so two collections cannot share one stack.
        Items = new List<View>
        {
            ListOf(context, attachments.Evidences, (vm, s) =>
                new LoadableView<EvidenceItem>(context, vm, item => new ArticleListItemView(context).Make(x => x.Update(item)), s), subscriptions),
            ListOf(context, attachments.Polls, (vm, s) =>
                new AttachedPollView(context, vm.Details, s), subscriptions),
            ListOf(context, attachments.Videos, (vm, s) =>
                new VideoFromReferenceView(context, vm, s), subscriptions),
            ListOf(context, attachments.Images, (vm, s) =>
                new AttachedImageView(context, vm, s), subscriptions),
            ListOf(context, attachments.Cases, (vm, s) =>
                new AttacheableCaseView(context, vm, s), subscriptions),
        };
    }

    /// <summary>
    /// A stack with one decorated view per attachment: the upload state over the attachment, and
    /// the removing cross over both.
    /// </summary>
    private static View ListOf<TItem>(
        Context context,
        IReactiveEnumerable<TItem> collection,
        Func<TItem, CompositeDisposable, View> create,
        CompositeDisposable subscriptions) where TItem : IRemovable, IUploadable =>
        new VerticalStackView(context)
        {
            Spacing = 8.Dp(),
            HorizontalMargin = 16.Dp(),
        }.BindWith(collection, (vm, s) =>
            new WithTopRightCrossView(context, vm, s,
                new UploadingStateView(context, vm, s, create(vm, s))), subscriptions);
}
