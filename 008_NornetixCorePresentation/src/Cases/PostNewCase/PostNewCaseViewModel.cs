using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    /// <summary>
    /// The screen of posting a case: its steps in order, the one shown now, and the draft it
    /// edits, a new one or an existing case fetched by id.
    /// </summary>
    public class PostNewCaseViewModel
        : ReactiveViewModel,
            IListOfStepsViewModel<IStepViewModel>,
            IHasInitializer<PostNewCaseViewModel.Parameters>,
            IScreen,
            ICompositeTrackable
    {
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        private readonly IPostingCase postingCase;
        private readonly IStepViewModel[] steps;
        private readonly BehaviorSubject<IStepViewModel> current;
        private readonly BehaviorSubject<bool> isBusy = new(false);

        public PostNewCaseViewModel(
            IPostingCase postingCase,
            INavigationService navigationService,
            IAlertPresenter alertPresenter,
            ISearchService searchService,
            IFileUploadService fileUploadService,
            ILoggedInUser loggedInUser,
            IMainThread mainThread
        )
        {
            this.postingCase = postingCase;

            PatientInfo = new PatientInfoViewModel(this, navigationService, postingCase, searchService);
            Attachments = new AttachmentsViewModel(postingCase, alertPresenter, navigationService, fileUploadService);
            Polls = new PollsViewModel(postingCase, alertPresenter, mainThread);
            var references = new ReferencesViewModel(postingCase, mainThread);
            var share = new ShareViewModel(postingCase, searchService);
            References = references;
            Share = share;
            // Posting needs a saved draft, so the last step follows the patient step's completion.
            Post = new PostViewModel(postingCase, loggedInUser, navigationService, PatientInfo);

            steps = new IStepViewModel[] { PatientInfo, Attachments, Polls, References, Share, Post };
            // Steps are shown numbered from 1.
            steps.Select(x => x.Description).OfType<IIndexed>().Reindex(shift: 1);
            current = new BehaviorSubject<IStepViewModel>(PatientInfo);

            // The patient step calls Next itself; the others report that they are done.
            Attachments.OnNext.Subscribe(_ => Next()).InScopeOf(Subscriptions);
            Polls.OnNext.Subscribe(_ => Next()).InScopeOf(Subscriptions);
            references.OnNext.Subscribe(_ => Next()).InScopeOf(Subscriptions);
            share.OnNext.Subscribe(_ => Next()).InScopeOf(Subscriptions);

            // A posted case, or one kept to edit later, closes the screen.
            Post.OnSubmit.Subscribe(_ => navigationService.Back()).InScopeOf(Subscriptions);
            Post.OnSaveAndEditLater.Subscribe(_ => navigationService.Back()).InScopeOf(Subscriptions);
        }

        public PatientInfoViewModel PatientInfo { get; }

        public AttachmentsViewModel Attachments { get; }

        public PollsViewModel Polls { get; }

        public IStepViewModel References { get; }

        public IStepViewModel Share { get; }

        public PostViewModel Post { get; }

        /// <summary>
        /// True while an existing case is being fetched into the draft.
        /// </summary>
        public IObservable<bool> Busy => isBusy;

        public IEnumerable<IStepViewModel> Steps => steps;

        public IObservable<IStepViewModel> Current => current;

        /// <summary>
        /// Each screen starts from an empty draft (the draft is one for the whole run); a case id
        /// then loads that case and fills the steps from it.
        /// </summary>
        public void Initialize(Parameters parameters)
        {
            postingCase.BeginCaseCreation();
            if (parameters.Id is not { } caseId)
            {
                return;
            }

            IAsyncMethod
                .Create(async ct =>
                {
                    await postingCase.Fetch(caseId).InvokeAsync(ct);
                    postingCase.WriteDataInto(this);
                })
                .HandleUnauthorized()
                .FailSafe()
                .ShowLoader(isBusy)
                .InvokeAsync(CancellationToken.None);
        }

        /// <summary>
        /// Moves to the step after the current one; the last step stays.
        /// </summary>
        public void Next()
        {
            var next = steps.SkipWhile(x => x != current.Value).Skip(1).FirstOrDefault();
            if (next != null)
            {
                current.OnNext(next);
            }
        }

        /// <summary>
        /// Jumps to the step chosen; a step that refuses to be left keeps the user there.
        /// </summary>
        public async void Set(IStepViewModel step)
        {
            if (step == current.Value)
            {
                return;
            }

            try
            {
                if (current.Value is ILeavingCallback leaving && !await leaving.OnLeave(CancellationToken.None))
                {
                    return;
                }

                current.OnNext(step);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        public IScreenTracker CreateTracker(ITracker tracker) => new PostNewCaseScreenTracker(tracker, this);

        /// <summary>
        /// The step screens do not end their view models, so the steps go with this one.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var step in steps.OfType<ViewModel>())
            {
                step.Destroy();
            }
        }

        public class Parameters
        {
            public static Parameters NewCase => new();

            /// <summary>
            /// The case to edit; none for a new case.
            /// </summary>
            public int? Id { get; set; }
        }
    }
}
