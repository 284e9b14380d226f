/*
 * Activation status for message polls that always reports the poll as inactive. Set completes
 * without changing anything, and ReadDataFrom ignores its poll.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    public class NotSupportedActivationStatus : IActivationStatus
    {
        public IAsyncMethod Set(bool active) => IAsyncMethod.Create();

        public bool TrueIfActive() => false;

        public void ReadDataFrom(Poll poll)
        {
        }

        /// <summary>
        /// Nothing in this class pushes to the subject, so subscribers receive no changes from it.
        /// </summary>
        public IObservable<PollActivationStatus> Changed { get; } =
            new Subject<PollActivationStatus>();
    }
}
