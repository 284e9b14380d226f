/*
 * Wraps one uploaded image or video attachment for display and tracks whether it is still
 * uploading. Each item exposes its title, description and content address as one-value replay
 * streams. It also has an Edit command that opens the matching editor, and an operation-type
 * setter that tells listeners when the item should move to another group.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class UploadedItemViewModel : ILoadable
{
    private readonly IAttachment attachment;
    /// <summary>
    /// Capacity 1 means a late subscriber at once gets the latest title, and only that one.
    /// </summary>
    public ReplaySubject<string> Title { get; } = new(1);

    public ReplaySubject<string> Description { get; } = new(1);

    public ReplaySubject<Uri> ContentUri { get; } = new(1);
    public Subject<Notification<UploadedItemViewModel, OperationTypeInfo>> OperationTypeChanged { get; } = new();

    /// <summary>
    /// Starts false; the Uploading and Uploaded streams of the attachment switch it on and off.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(false);
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// All four subscriptions are put into the caller's subscriptions, so they end when that
    /// collection is disposed, not when this item goes away.
    /// </summary>
    public UploadedItemViewModel(IAttachment image, INavigationService navigationService, CompositeDisposable subscriptions)
    {
        attachment = image;

        IsImage = image.IsImage;

        image.Uploading
            .Subscribe(_ => isBusy.OnNext(true))
            .InScopeOf(subscriptions);

        image.Uploaded
            .Subscribe(_ => isBusy.OnNext(false))
            .InScopeOf(subscriptions);

        image.Changed
            .Subscribe(img => img.WriteMetadataInto(this))
            .InScopeOf(subscriptions);

        // ContentUri is only written once an upload finishes, so an item that is still uploading
        // has no content address yet.
        image.Uploaded
            .Subscribe(img => img.WriteUriInto(ContentUri))
            .InScopeOf(subscriptions);

        Edit = new AsyncOperation(async ct =>
        {
            // A tap during an upload is logged and ignored, so the editor never opens on a
            // half-uploaded attachment.
            if (isBusy.Value)
            {
                logger.Debug("Cannot navigate to details while loading.");
                return;
            }

            // Uses the attachment's own IsImage at run time, not the IsImage property, to pick the
            // editor and the cast type.
            if (image.IsImage)
            {
                navigationService.Push<EditImageViewModel>(image.CastTo<PostingCaseImage>());
            }
            else
            {
                navigationService.Push<EditVideoViewModel>(image.CastTo<PostingCaseVideo>());
            }
        });
    }

    public bool IsImage { get; set; }
    public OperationTypeInfo? OperationType { get; set; }

    public AsyncOperation Edit { get; }

    public void Set(OperationTypeInfo operationType)
    {
        var old = OperationType;
        OperationType = operationType;

        // The first assignment, when old is null, raises no event. Only a later change to a
        // different value raises one, for example moving an item from P1 to P2.
        if ((old != null) && (!old.Equals(OperationType)))
        {
            OperationTypeChanged.OnNext(new Notification<UploadedItemViewModel, OperationTypeInfo>(this,
                OperationType));
        }
    }

    /// <summary>
    /// Matches by reference identity, so an equal but separate attachment object returns false.
    /// </summary>
    public bool RelatesTo(IAttachment postingCaseVideo)
    {
        return ReferenceEquals(postingCaseVideo, attachment);
    }

    public IObservable<bool> IsBusy => isBusy;
}
