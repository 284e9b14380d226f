/*
 * View model for a single question opened from an ObjectLink, optionally restored from a saved
 * payload. Initialize sets the link and SetPayload sets the saved state; Load, normally started by
 * OnStart, reads both. Load takes the question from the payload if present, or fetches it by link
 * id otherwise. It then applies the saved answer, expansion, eliminated answers and counts before
 * passing the question to SetQuestion. GetPayload captures the same values back so the page can be
 * rebuilt later.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class QuestionPage : QuestionViewModel, IHasInitializer<ObjectLink>, IHasInitializer, IHasTypedPayload
    {
        private ObjectLink link;
        private PersistedValue<int?> _selectedAnswer;
        private ManualValueContainer<bool> _responseAvailable;
        private ResponseExpandedContainer _responseExpanded;
        private InMemoryPersistedValueSet<int> _eliminatedAnswers;
        private SimpleValueContainer<bool> _commentsExpanded;
        private Payload state;

        public QuestionPage(IMessenger messenger, IAlertPresenter alerts, ITestQuestionNotesService testQuestionNotesService, IQBankService qbank, ISelfMasteryService selfMastery, INavigationService navigation, IRemoteDocuments documents) : base(messenger, alerts, testQuestionNotesService, qbank, selfMastery, navigation, documents)
        {
            // Each stored answer updates ResponseAvailable: a positive answer makes it true, and
            // null or zero makes it false. The callback reads _responseAvailable, which is
            // assigned after this statement, so it depends on the constructor having set that
            // field.
            _selectedAnswer = new PersistedValue<int?>(null, x =>
            {
                _responseAvailable.Set(x > 0);
                return Task.CompletedTask;
            });
            _responseAvailable = new ManualValueContainer<bool>(false);
            _responseExpanded = new ResponseExpandedContainer(this, false);
            _eliminatedAnswers = new InMemoryPersistedValueSet<int>(null);
            _commentsExpanded = new SimpleValueContainer<bool>(false);

            RightBar.TagProgressViewVisible = true;
            // The comments button is visible exactly while the response is expanded, both here and
            // on every later change.
            RightBar.CommentsButtonVisible = _responseExpanded.Value;

            _responseExpanded.Changed += (object sender, bool expanded) =>
            {
                RightBar.CommentsButtonVisible = expanded;
            };

            ShowInlineTopicLink = false;

            Load = new AsyncOperation(async ct =>
            {
                // The loaded flag makes Load do its work only once; later calls return
                // immediately.
                if (loaded) return;

                Question data = null;
                try
                {
                    OnLoading = true;
                    // A question saved in the payload is reused instead of being fetched, so the
                    // link is only needed when the payload holds no question.
                    var usage = state?.Question ?? await qbank.LoadQuestion(link.Id, ct);
                    data = usage;
                    OnLoading = false;
                }
                catch (WellKnownServiceException e)
                when (e.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    Error = e.Error?.Message;
                    OnPropertyChanged(nameof(Error));
                }
                finally
                {
                    OnLoading = false;
                }

                // data stays null after a Forbidden error, so nothing is applied and loaded stays
                // false, letting a later OnStart try again.
                if (data != null)
                {
                    SetLoadedQuestion(data, state);
                    loaded = true;
                }
            });
        }

        public void Initialize(ObjectLink parameters)
        {
            link = parameters;
        }

        public void Initialize(object parameters)
        {
            // Throws InvalidCastException for an argument that is not an ObjectLink.
            Initialize((ObjectLink)parameters);
        }

        public ObjectLink Link => link;

        public IAsyncOperation Load { get; }

        public String Error { get; private set; }

        public override IPersistedValue<int?> SelectedAnswer => _selectedAnswer;

        public override IValueContainer<bool> ResponseAvailable => _responseAvailable;

        public override IValueContainer<bool> ResponseExpanded => _responseExpanded;

        public override IPersistedValueSet<int> EliminatedAnswers => _eliminatedAnswers;

        public override IValueContainer<bool> CommentsExpanded => _commentsExpanded;

        protected override void OnStart()
        {
            base.OnStart();
            if (!loaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        private void SetLoadedQuestion(Question question, Payload state)
        {
            // Without a payload the page starts with no answer, with the response unavailable and
            // collapsed, and with no counts; a null selected answer compares as not greater than
            // 0.
            _selectedAnswer.SetValue(state?.SelectedAnswer);
            _responseAvailable.SetValue(state?.SelectedAnswer > 0);
            _responseExpanded.SetExpanded(state?.ResponseExpanded ?? false);
            _eliminatedAnswers.SetValues(state?.EliminatedAnswers);
            QuestionCount = state?.QuestionCount;

            SetQuestion(question);
        }

        /// <summary>
        /// Snapshot of the page state: answer, expansion, eliminated answers, response counts and
        /// the question itself.
        /// </summary>
        private class Payload : IPayload
        {
            public int? SelectedAnswer { get; set; }

            public bool ResponseExpanded { get; set; }

            public HashSet<int> EliminatedAnswers { get; set; }

            public Data.Qbank.UserResponseSummary QuestionCount { get; set; }

            public Question Question { get; set; }
        }

        public IPayload GetPayload()
        {
            // Nothing is saved before a question is loaded.
            if (Question == null)
            {
                return null;
            }

            return new Payload
            {
                SelectedAnswer = SelectedAnswer.Value,
                ResponseExpanded = ResponseExpanded.Value,
                EliminatedAnswers = EliminatedAnswers.Set,
                Question = Question,
                QuestionCount = QuestionCount
            };
        }

        public void SetPayload(IPayload payload)
        {
            // Only Load reads this, so a payload set after the question has loaded is not applied.
            // The cast throws for any other IPayload type.
            state = (Payload)payload;
        }
    }
}
