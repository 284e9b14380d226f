/*
 * Shows one question bank question on its own screen. Initialize must run with Params before the
 * Load operation, because loading reads QuestionLink.Id. Load uses a question restored through
 * SetPayload when one exists and otherwise fetches it from IQBankService. It then seeds the
 * answer, response and elimination containers from that payload and passes the question to the
 * base class. GetPayload captures the same values so the screen can be rebuilt without another
 * fetch, and PassPeak is monitored while the screen is active.
 */
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.PassPeak;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class StandaloneQuestionViewModel :
        QuestionViewModel,
        IScreen,
        ITrackable,
        IHasInitializer<StandaloneQuestionViewModel.Params>,
        IHasTypedPayload,
        ITitleProvider
    {
        #region Parameters and load

        /// <summary>
        /// Link supplies the id used to fetch the question and an initial title. NoteId is -1 when
        /// it is not set.
        /// </summary>
        public class Params
        {
            // Link to object for loading from remote service
            public ObjectLink Link { get; set; }
            public int? Identifier { get; set; }

            // Local parameters
            public int NoteId { get; set; } = -1;
        }

        /// <summary>
        /// These back the overridden state properties the base class reads. The selected-answer
        /// container saves nothing: its callback only updates _responseAvailable.
        /// </summary>
        private readonly PersistedValue<int?> _selectedAnswer;
        private readonly ManualValueContainer<bool> _responseAvailable;
        private readonly ResponseExpandedContainer _responseExpanded;
        private readonly InMemoryPersistedValueSet<int> _eliminatedAnswers;
        private readonly SimpleValueContainer<bool> _commentsExpanded;

        #endregion

        #region Properties

        public ObjectLink QuestionLink { get; private set; }
        public int? QuestionIdentifier { get; private set; }

        private string title;
        public string Title
        {
            get { return title; }
            private set { SetAndRaiseIfChanged(ref title, value); }
        }

        private readonly AsyncOperation _load;
        public IAsyncOperation Load => _load;

        public bool IsLoaded => Question != null;

        public override IPersistedValue<int?> SelectedAnswer => _selectedAnswer;
        public override IValueContainer<bool> ResponseAvailable => _responseAvailable;
        public override IValueContainer<bool> ResponseExpanded => _responseExpanded;
        public override IPersistedValueSet<int> EliminatedAnswers => _eliminatedAnswers;
        public override IValueContainer<bool> CommentsExpanded => _commentsExpanded;

        #endregion

        public StandaloneQuestionViewModel(
            IMessenger messenger,
            IAlertPresenter alerts,
            ITestQuestionNotesService testQuestionNotesService,
            IQBankService service,
            ISelfMasteryService selfMasteryService,
            INavigationService nagivation,
            PassPeakModel passPeak,
            IRemoteDocuments documents) :
            base(
                messenger,
                alerts,
                testQuestionNotesService,
                service,
                selfMasteryService,
                nagivation,
                documents)
        {
            {
                var qbank = service;
                PassPeak = passPeak;

                // Once a question is set, running Load again does nothing. A 403 from the service
                // becomes an access-denied view and hides the tag progress and comments sidebar
                // items. Any other exception leaves the operation.
                _load = new AsyncOperation(async ct =>
                {
                    if (!IsLoaded)
                    {
                        try
                        {
                            var loadedQuestion = state?.Question ?? await qbank.LoadQuestion(QuestionLink.Id, ct);
                            // A title already taken from the link in Initialize is kept, and only
                            // a null title is filled from the question.
                            Title ??= loadedQuestion.Title;

                            SetLoadedQuestion(loadedQuestion, state);
                        }
                        catch (WellKnownServiceException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
                        {
                            SetAccessDenied(QuestionLink.Id, ex.ErrorCode);

                            RightBar.TagProgressViewVisible = false;
                            RightBar.CommentsButtonVisible = false;
                        }
                    }
                });

                // An answer above zero marks the response available. The callback uses
                // _responseAvailable, which is assigned below, so it must not run during
                // construction.
                _selectedAnswer = new PersistedValue<int?>(
                    default,
                    result =>
                    {
                        _responseAvailable.Set(result > 0);
                        return Task.FromResult(0);
                    });

                _responseAvailable = new ManualValueContainer<bool>(false);
                _responseExpanded = new ResponseExpandedContainer(this, false);
                _eliminatedAnswers = new InMemoryPersistedValueSet<int>(null);
                _commentsExpanded = new SimpleValueContainer<bool>(false);

                #region Sidebar initialization

                RightBar.TagProgressViewVisible = true;
                // The comments button follows the response's expanded state, both at start and on
                // every later change.
                RightBar.CommentsButtonVisible = _responseExpanded.Value;

                _responseExpanded.Changed += (_, expanded) =>
                    RightBar.CommentsButtonVisible = expanded;

                #endregion
            }

            // #ChangeGlobalState #IncompatibleWithOtherScreens
            // Inline topic link shouldn't be available in "browse by topic" question viewer
            ShowInlineTopicLink = false;
        }

        /// <summary>
        /// Takes untyped navigation parameters. A value of any other type makes the cast throw.
        /// </summary>
        public void Initialize(object parameters) => Initialize((Params)parameters);

        public void Initialize(Params parameters)
        {
            QuestionLink = parameters.Link;
            QuestionIdentifier = parameters.Identifier;

            Title = parameters.Link?.Title;
            NoteId = parameters.NoteId;
        }

        /// <summary>
        /// With no restored payload, the selected answer is cleared and the response is marked
        /// unavailable and collapsed. SetQuestion is called only after the answer containers hold
        /// their values.
        /// </summary>
        private void SetLoadedQuestion(Question question, Payload state)
        {
            PassPeak.HasTitle = false;

            PassPeak.Specialty = question.Speciality;
            PassPeak.SetTopic(question.Topic);

            // Load
            _selectedAnswer.SetValue(state?.SelectedAnswer);
            // A null payload or a null answer gives false, because a lifted comparison with null
            // is false.
            _responseAvailable.SetValue(state?.SelectedAnswer > 0);
            _responseExpanded.SetExpanded(state?.ResponseExpanded ?? false);
            _eliminatedAnswers.SetValues(state?.EliminatedAnswers);

            QuestionCount = state?.QuestionCount;

            SetQuestion(question);
        }

        #region Monitoring

        /// <summary>
        /// Monitoring starts after the base start logic has run.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            PassPeak.StartMonitoring();
        }

        /// <summary>
        /// Monitoring finishes after the base stop logic has run.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            PassPeak.FinishMonitoring();
        }

        #endregion

        #region State

        private class Payload : IPayload
        {
            public int? SelectedAnswer { get; set; }
            public bool ResponseExpanded { get; set; }
            public System.Collections.Generic.HashSet<int> EliminatedAnswers { get; set; }
            public UserResponseSummary QuestionCount { get; set; }
            public Question Question { get; set; }
        }

        /// <summary>
        /// Returns null until a question is loaded, so nothing is saved for a screen that never
        /// finished loading.
        /// </summary>
        public IPayload GetPayload()
        {
            if (Question == null)
            {
                return null;
            }

            return new Payload()
            {
                SelectedAnswer = SelectedAnswer.Value,
                ResponseExpanded = ResponseExpanded.Value,
                EliminatedAnswers = EliminatedAnswers.Set,
                Question = Question,
                QuestionCount = QuestionCount
            };
        }

        /// <summary>
        /// Set before Load runs, so the load step reuses its Question instead of calling the
        /// service. A non-Payload value makes the cast throw.
        /// </summary>
        private Payload state;
        public void SetPayload(IPayload payload) => state = (Payload)payload;

        public PassPeakModel PassPeak { get; }

        #endregion

        #region Listener integration

        public Screen GetScreenInfo() => ScreenBuilder.StandaloneQuestion(this);

        /// <summary>
        /// NoteId keeps its default of -1 in parameters built here.
        /// </summary>
        public static Params GetParameters(ObjectLink link, int? identifier = null) => new Params
        {
            Link = link,
            Identifier = identifier
        };

        #endregion
    }
}
