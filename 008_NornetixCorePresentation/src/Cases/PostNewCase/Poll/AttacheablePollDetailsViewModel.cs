/*
 * Wraps a poll shown as an attachment in a list the user can still edit. The constructor turns the
 * poll into a read-only preview: voting is disabled on every option and the submit button is
 * hidden. An upload state starts at Idle, and the details are marked to blur while the state is
 * Idle or Error. Removal asks for confirmation, and the entry leaves its parent collection only on
 * Yes.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting.Extensions;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Messages.Chat.Reply;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Poll;

public class AttacheablePollDetailsViewModel : IRemovable, IUploadable
{
        /// <summary>
        /// The owning collection; Remove takes this entry out of it, and UploadAllPolls scans it.
        /// </summary>
        readonly EditableCollection<AttacheablePollDetailsViewModel> parent;
        readonly IAlertPresenter alertPresenter;

        public AttacheablePollDetailsViewModel(PollDetailsViewModel details,
                EditableCollection<AttacheablePollDetailsViewModel> parent,
                IAlertPresenter alertPresenter)
        {
                this.parent = parent;
                this.alertPresenter = alertPresenter;
                Details = details;

                details.Options.ForEach(x => x.IsVotingEnabled = false);
                details.Submit.IsVisible.OnNext(false);
        }

        /// <summary>
        /// Exposes the same subject, so callers can both read the state and push new states.
        /// </summary>
        public ISubject<UploadingState> State => state;

        [BlurForStates(UploadingState.Idle, UploadingState.Error)]
        public PollDetailsViewModel Details { get; }

        readonly BehaviorSubject<UploadingState> state = new(UploadingState.Idle);

        public void Remove()
        {
            // The prompt defines only a positive button; dismissing it leaves the entry in place.
            new Prompt
            {
                Message = "Are you sure you want to delete attachment?",
                Positive = new Button
                {
                    Title = "Yes",
                    Action = () => parent.Remove(this)
                },
            }.Show(alertPresenter);
        }

        public async Task UploadAllPolls(ITenantProvider tenantProvider, IApiService apiService)
        {
                // Takes every sibling in the parent collection, this entry included, whose state
                // has not reached Done.
                var polls = parent.Where(x => x.state.Value != UploadingState.Done).ToArray();

                var details = polls.Select(x => x.Details.Poll.Data).ToArray();
        }

        /// <summary>
        /// Copies the values edited in Details back into its poll model.
        /// </summary>
        public void Update() =>
                Details.Poll.ReadDataFrom(Details);

}
