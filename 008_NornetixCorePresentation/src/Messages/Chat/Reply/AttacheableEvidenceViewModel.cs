/*
 * Holds one evidence attachment for a reply, identified by an id and filled from a
 * PostingEvidence. It exposes an upload state that starts as Idle. Removal asks the user to
 * confirm first and, on Yes, takes the item out of its owning collection.
 */
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class AttacheableEvidenceViewModel : LoadableViewModel<EvidenceItem>, IEvidenceViewModel, IRemovable, IUploadable
{
    private readonly EditableCollection<AttacheableEvidenceViewModel> parent;
    private readonly IAlertPresenter alertPresenter;

    public AttacheableEvidenceViewModel(int id, PostingEvidence evidence, EditableCollection<AttacheableEvidenceViewModel> parent, IAlertPresenter alertPresenter)
    {
        PubmedId = id;
        this.parent = parent;
        this.alertPresenter = alertPresenter;
        // Busy() is called before the evidence writes its data into this instance.
        Busy();

        evidence.WriteDataInto(this);
    }

    public int PubmedId { get; }
    
    /// <summary>
    /// This is a BehaviorSubject, so readers get the current value at once; the editor's
    /// RemoveFailedAttachments compares it with Error.
    /// </summary>
    public ISubject<UploadingState> State { get; } = new BehaviorSubject<UploadingState>(UploadingState.Idle);

    public void Remove()
    {
        new Prompt
        {
            Message = "Are you sure you want to delete attachment?",
            Positive = new Button
            {
                Title = "Yes",
                Action = () => parent.Remove(this),
            }
        }.Show(alertPresenter);
    }
}
