/*
 * Wraps one video reference as a removable reply attachment with its own upload state, which
 * starts at Idle.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Data.Messages;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class VideoFromReferenceViewModel : IRemovable, IUploadable
{
    private readonly EditableCollection<VideoFromReferenceViewModel> parent;
    private readonly IAlertPresenter alertPresenter;

    /// <summary>
    /// This is a BehaviorSubject, so each subscriber receives the current upload state first.
    /// </summary>
    public ISubject<UploadingState> State { get; } = new BehaviorSubject<UploadingState>(UploadingState.Idle);

    public VideoFromReferenceViewModel(VideoReference video, CompositeDisposable subscriptions,
        EditableCollection<VideoFromReferenceViewModel> parent, IAlertPresenter alertPresenter)
    {
        this.parent = parent;
        this.alertPresenter = alertPresenter;
        Video = video;
    }
    
    public VideoReference Video { get; }

    /// <summary>
    /// The item deletes itself from the owning collection only after the user confirms with Yes.
    /// </summary>
    public void Remove()
    {
        new Prompt
            {
                Message = "Are you sure you want to delete attachment?",
                Positive = new Button
                {
                    Title = "Yes",
                    Action = () => parent.Remove(this)
                }
            }
            .Show(alertPresenter);
    }

    /// <summary>
    /// True whenever a custom video is set, regardless of the other sources on the reference.
    /// </summary>
    public bool IsCustom => Video.CustomVideo != null;
}
