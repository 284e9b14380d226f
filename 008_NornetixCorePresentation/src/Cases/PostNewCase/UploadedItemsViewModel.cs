/*
 * Keeps the uploaded images and videos of a posting case sorted into groups, one group per
 * operation type. When an attachment is added to the case, it is wrapped in an item view model and
 * placed in the group for its operation type, and a new group is created if needed. A later change
 * of operation type moves the item to another group. Deleting the attachment removes the item, and
 * a group is dropped as soon as its last item leaves.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class UploadedItemsViewModel
{
    private readonly OrderedEnumerable<UploadedItemGroupViewModel> items = new();

    public UploadedItemsViewModel(IPostingCase postingCase, INavigationService navigationService,
        CompositeDisposable subscriptions)
    {
        postingCase.Images.Added
            .Subscribe(image =>
            {
                var attachment = new UploadedItemViewModel(image, navigationService, subscriptions);
                // Data must be written before AddIntoGroup, because the group is chosen by the
                // OperationType this step fills in.
                image.WriteDataInto(attachment);

                AddIntoGroup(attachment);

                attachment.OperationTypeChanged
                    .InScopeOf(subscriptions)
                    .Subscribe(evt =>
                    {
                        // Skips the move when the item already sits in the group whose Id equals
                        // its new operation type.
                        if (IsAttachmentInARightGroup(evt.Self))
                        {
                            return;
                        }

                        // Remove comes before add, so the item is never listed in two groups at
                        // once.
                        RemoveFromGroup(evt.Self);
                        AddIntoGroup(evt.Self);
                    });

                image.Deleted
                    .InScopeOf(subscriptions)
                    .Subscribe(_ => { RemoveFromGroup(attachment); });
            })
            .InScopeOf(subscriptions);

        postingCase.Videos.Added
            .Subscribe(video =>
            {
                var attachment = new UploadedItemViewModel(video, navigationService, subscriptions);
                video.WriteDataInto(attachment);
                AddIntoGroup(attachment);

                attachment.OperationTypeChanged
                    .InScopeOf(subscriptions)
                    .Subscribe(_ =>
                    {
                        if (IsAttachmentInARightGroup(attachment))
                        {
                            return;
                        }

                        RemoveFromGroup(attachment);
                        AddIntoGroup(attachment);
                    });
                video.Deleted
                    .InScopeOf(subscriptions)
                    .Subscribe(_ => { RemoveFromGroup(attachment); });
            })
            .InScopeOf(subscriptions);
    }

    public IReactiveEnumerable<UploadedItemGroupViewModel> Items => items;

    /// <summary>
    /// Looks up a group whose Id equals the item's operation type, or builds one with a title taken
    /// from its time reference and procedure number. For example, After with procedure 2 gives the
    /// localized "Post-procedure P{0}" with 2 filled in.
    /// </summary>
    private void AddIntoGroup(UploadedItemViewModel attachment)
    {
        var current =
            Items.FirstOrDefault(x => x.Id.Equals(attachment.OperationType));

        var isNew = current == null;
        current ??= new UploadedItemGroupViewModel(attachment.OperationType)
        {
            Title = attachment.OperationType.TimeReference switch
            {
                TimeReference.BeforeAll => "Pre-procedure".Localize(),
                TimeReference.Before => "Intra-procedure P{0}".Localize().FormatWith([
                    attachment.OperationType.ProcedureNumber
                ]),
                TimeReference.After => "Post-procedure P{0}".Localize().FormatWith([
                    attachment.OperationType.ProcedureNumber
                ])
            }
        };

        ((IAbleToAdd<UploadedItemViewModel>)current.Items).Add(attachment);

        // A new group is added to the ordered list only after it holds its first item, so the list
        // never shows an empty group.
        if (isNew)
        {
            items.Add(current);
        }
    }

    /// <summary>
    /// Finds the group that holds this item and checks whether its Id matches the item's current
    /// operation type. An item in no group returns false.
    /// </summary>
    private bool IsAttachmentInARightGroup(UploadedItemViewModel attachment)
    {
        var group = Items.FirstOrDefault(x => x.Items.Any(y => y.Equals(attachment)));

        return group != null && group.Id.Equals(attachment.OperationType);
    }

    private void RemoveFromGroup(UploadedItemViewModel attachment)
    {
        var group = Items.FirstOrDefault(x => x.Items.Any(y => y.Equals(attachment)));

        if (group == null)
        {
            return;
        }

        // When this is the group's last item, the whole group is removed rather than emptied. For
        // example, a group with one item disappears, while a group with three items keeps the
        // other two.
        if (group.Items.Count() == 1)
        {
            items.Remove(group);
        }
        else
        {
            ((IAbleToRemove<UploadedItemViewModel>)group.Items).Remove(attachment);
        }
    }
}
