/*
 * Upload state exposed as an ISubject, so holders can both push and observe UploadingState values.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply
{
    public interface IUploadable
    {
        ISubject<UploadingState> State { get; }
    }

    public enum UploadingState
    {
        Idle,
        InProgress,
        Done,
        Error
    }
}
