/*
 * Screen where the user picks one recipient from a group and creates a monthly evaluation for
 * them. Initialize must supply the group, evaluation type, period and token before the screen
 * starts, because the prompt, the recipient lookup run from OnStart and the submit request all
 * read those fields. Loading fills a single-choice selection with de-duplicated members sorted by
 * name and preselects the first one. The submit command is enabled only while a recipient is
 * selected. After a successful create, a SubmitEvaluationMessage is sent under the token and the
 * screen navigates back once it is active again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Selections;
using Nornetix.Core.Presentation.Extensions;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation.Evalmaster
{
    public class SubmitEvaluationViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<SubmitEvaluationViewModel.Params>
    {
        public class Params
        {
            public ObjectLink Group { get; set; }

            public EvaluationType EvaluationType { get; set; }

            public MonthOfYear Period { get; set; }

            /// <summary>
            /// Messenger token the success message is sent with, so only receivers registered under
            /// the same token get it.
            /// </summary>
            public Guid Token { get; set; }
        }

        private readonly INavigationService _navigation;
        private readonly IMonthlyEvaluationHttpService _service;
        private readonly IMessenger _messenger;

        private ObjectLink _group;
        private EvaluationType _evaluationType;
        private MonthOfYear _period;
        private Guid _token;

        public SubmitEvaluationViewModel(
            INavigationService navigation, 
            IMonthlyEvaluationHttpService service, 
            IMessenger messenger)
        {
            _navigation = navigation;
            _service = service;
            _messenger = messenger;

            Load = new AsyncOperation(LoadRecipients);
            RecipientSelection = new Selection<GroupMemberBrief>(new SingleItemSelectionEngine<GroupMemberBrief>())
            {                
                Items = Array.Empty<GroupMemberBrief>(),
                ItemPreview = x => x.User.GetQualifiedName()
            };

            // Whether Submit is enabled comes from CanSubmit. It is re-evaluated only when
            // RaiseCanExecuteChanged is called, which the next line ties to selection changes.
            _submit = new RelayCommand(async () => await ExecuteSubmit(), CanSubmit);

            RecipientSelection.ObserveChange(x => x.SelectedItem, _submit.RaiseCanExecuteChanged);
        }

        public void Initialize(Params parameters)
        {
            _group = parameters.Group;
            _evaluationType = parameters.EvaluationType;
            _period = parameters.Period;
            _token = parameters.Token;

            // The prompt depends on the evaluation type, so it can only be set here and not in the
            // constructor.
            RecipientSelection.Name = GetPrompt();
        }

        /// <summary>
        /// Untyped overload; a non-null argument that is not a Params throws InvalidCastException.
        /// </summary>
        public void Initialize(object parameters) => Initialize((Params)parameters);

        /// <summary>
        /// Set only by LoadRecipients after a load finishes. This setter raises no change
        /// notification, so LoadRecipients raises it by hand.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public IAsyncOperation Load { get; }

        public string Title => Localizer.Localize("Evalmaster");

        public string Period => _period.AsMonthStringWithYear();

        public Selection<GroupMemberBrief> RecipientSelection { get; }

        private bool _busy;
        public bool Busy
        {
            get => _busy;
            set => SetAndRaiseIfChanged(ref _busy, value);
        }

        private readonly RelayCommand _submit;
        public ICommand Submit => _submit;

        protected override void OnStart()
        {
            // Stops the recipient list from reloading when the screen starts again after a load
            // has completed.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        private string GetPrompt()
        {
            switch (_evaluationType)
            {
                case EvaluationType.Faculty:
                    return Localizer.Localize("Select_Faculty");
                case EvaluationType.ResidentOrFellow:
                    return Localizer.Localize("Select_Resident_Or_Fellow");
                case EvaluationType.Optional:
                    return Localizer.Localize("Select_Person");
            }

            // Any other evaluation type leaves the selection with no prompt text.
            return string.Empty;
        }

        private async Task LoadRecipients(CancellationToken ct)
        {
            // The lookup is scoped to the current tenant and to the group, evaluation type and
            // period set by Initialize.
            var lookup = await _service.GetRecipientLookup(Tenant.Current, _group.Id, _evaluationType, _period, ct);
            
            // lookup results may contain duplicates. filter them out.
            RecipientSelection.Items = lookup.Members
                .Distinct(new GroupMemberBrief.ByIdComparer())
                .OrderBy(x => x.User.GetQualifiedName())
                .ToArray();                                

            // Preselecting the first sorted member enables Submit right away. With no members
            // nothing is selected and Submit stays disabled.
            if (RecipientSelection.Items.FirstOrDefault() is { } first)
            {
                RecipientSelection.Select(first);
            }

            IsLoaded = true;
            OnPropertyChanged(nameof(IsLoaded));
        }

        private async Task ExecuteSubmit()
        {
            // Cleared in the finally block below, so the busy indicator ends on both success and
            // failure.
            Busy = true;

            // The recipient is read before the await, so the request and the later message both
            // use the member chosen when Submit ran.
            var member = RecipientSelection.SelectedItem;

            var request = new CreateMonthlyEvaluationRequest
            {
                Group = _group.Id,
                Recipient = member.User.Id,
                StaffType = _evaluationType,
                Period = _period,
            };

            var done = false;
            ObjectResult result = null;
            try
            {
                // CancellationToken.None means leaving the screen does not cancel the create call.
                result = await _service.CreateEvaluation(Tenant.Current, request, CancellationToken.None);
                // Reached only if the call returns without throwing, so the message and the back
                // navigation run only on success and result is non-null there.
                done = true;
            }
            catch (Exception e)
            {
                // capture any exceptions to prevent busy panel from indecinitely showing
                ExceptionHandler.Handle(e);
            }
            finally
            {
                Busy = false;
            }

            if (done)
            {                
                _messenger.Send(new SubmitEvaluationMessage
                {
                    GroupId = _group.Id,
                    EvaluationId = result.Id,
                    Recipient = member,
                    StaffType = _evaluationType,
                    Period = _period,
                }, _token);

                // Back navigation is deferred until this screen is active again.
                WhenBecomeActive(() => _navigation.Back(), false);
            }
        }

        /// <summary>
        /// Backs the Submit command's enabled state and keeps ExecuteSubmit from reading a null
        /// selection.
        /// </summary>
        private bool CanSubmit()
        {
            return RecipientSelection.SelectedItem != null;
        }

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.EvalmasterSubmitEvaluation };        
    }
}
