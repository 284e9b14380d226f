/*
 * Wraps one picked case as a removable attachment in a reply, tracking its upload state and
 * deriving the numeric id used when the case is attached.
 */
using Nornetix.Core.Data.Cases;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;

public class AttacheableCaseViewModel : IRemovable, IUploadable
{
    private readonly CaseBrief _caseBrief;
    private readonly EditableCollection<AttacheableCaseViewModel> parent;
    private readonly IAlertPresenter alertPresenter;
    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// Starts at Idle. As a BehaviorSubject it replays the latest state to new subscribers, and
    /// AttachCases reads it to skip cases that are already Done.
    /// </summary>
    public ISubject<UploadingState> State { get; } = new BehaviorSubject<UploadingState>(UploadingState.Idle);

    public AttacheableCaseViewModel(CaseBrief caseBrief, EditableCollection<AttacheableCaseViewModel> parent, IAlertPresenter alertPresenter)
    {
        _caseBrief = caseBrief;
        this.parent = parent;
        this.alertPresenter = alertPresenter;
    }

    /// <summary>
    /// Parses the case code. When ItemCode yields no id, the result is 0 rather than null, and that
    /// 0 is what gets sent when attaching.
    /// </summary>
    public int Id => new ItemCode(_caseBrief.Code).Id ?? default;

    public void Remove()
    {
        // The item is removed from its parent collection only after the user taps Yes in the
        // confirmation prompt.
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
    public CaseBrief Data => _caseBrief;
}
