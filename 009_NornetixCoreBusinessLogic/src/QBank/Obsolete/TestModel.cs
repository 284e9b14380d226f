/*
 * Tracks one test session for the client. It holds the test, its questions with their answers, and
 * an execution engine that talks to the server, runs locally, replays a taken test or performs a
 * dry run. The factory methods pick the engine. Fetch copies server data into Test, Questions, the
 * execution context and the clock offset. Most properties read Test, so it must be loaded first.
 * Start, Submit and WasSubmitted also set or clear App.Session.ActiveTest.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.CrossCutting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete
{
    public class TestModel
    {
        /// <summary>
        /// Replaced by a TakenTestExecutionEngine after submission, so later answer reads come from
        /// the recorded answers.
        /// </summary>
        ITestExecutionEngine _engine;
        /// <summary>
        /// Stays null until Fetch. The Context property then falls back to Testing.
        /// </summary>
        TestExecutionContext _context;

        public TestKey Key { get; private set; }

        public string TestCode
        {
            get { return Key.TestCode; }
        }

        public Test Test { get; private set; }

        public IList<TestQuestion> Questions { get; private set; }

        public int? LastSeenQuestionIndex { get; set; }

        /// <summary>
        /// Determines which index of the question to display to user initially
        /// If value is not supplied then is intended the "last" answered question
        /// In all other cases returns first question
        /// </summary>
        /// <value>The last seen question index.</value>
        public int InitialQuestionIndex
        {
            get 
            {
                // An explicitly set index wins. Otherwise the index of the last answered question
                // is used, or 0 if none is answered. For example, answers at indexes 0 and 3 give
                // 3.
                if (LastSeenQuestionIndex.HasValue)
                    return LastSeenQuestionIndex.Value;

                var lastAnsweredQuestion = Questions.LastOrDefault(q => q.Answer.HasValue);
                return lastAnsweredQuestion?.Index ?? 0;
            }
        }

        public TimeSpan ClientServerTimeDifference { get; set; }

        public TestModel(TestKey key, ITestExecutionEngine engine)
        {
            _engine = engine;
            Key = key;
        }

        public bool IsCompleted => Test.IsCompleted;

        public bool IsRunning =>
            Test.StartedOn.HasValue &&
            !Test.CompletedOn.HasValue;

        /// <summary>
        /// TimeAllowed is nullable. A null value compares as not greater than 0, so null and 0 both
        /// mean no limit.
        /// </summary>
        public bool HasTimeLimit => Test.TimeAllowed > 0;

        /// <summary>
        /// Pass tests are recognised only by the "P-" prefix of the test code.
        /// </summary>
        public bool IsPass => TestCode.StartsWith("P-");

        public bool VerifyTimeLimit()
        {
            // Fails only when all four conditions hold. TimeLeft clamps at zero, so an expired run
            // reads exactly zero here.
            if (HasTimeLimit && IsRunning && StrictTimeout && TimeLeft() <= TimeSpan.Zero)
                return false;

            return true;
        }

        public bool HasResponse()
        {
            if (Test.IsCompleted)
                return true;

            // A running test shows responses only when the context allows it, which is the
            // Learning set.
            return IsRunning && AllowToSeeResponseIfAnswerMade;
        }

        public bool AllowToSeeResponseFor(TestQuestion question)
        {
            // Always (for completed tests)
            if (Test.IsCompleted)
                return true;

            if (IsRunning)
            {
                // Only if answered
                return AllowToSeeResponseIfAnswerMade && question.Answer > 0;
            }
            return false;
        }

        public async Task Start()
        {
            // Server data is fetched before the model is made active, so the session never holds a
            // model without its test.
            Fetch(await _engine.Start());
            MakeActive();
        }

        public void MakeActive()
        {
            App.Session.ActiveTest = this;
        }

        public async Task MakeAnswer(TestQuestion question)
        {
            // An unanswered question sends nothing to the engine.
            if (question.Answer.HasValue)
                await _engine.Answer(question.Question, question.Answer.Value);
        }

        public async Task Submit()
        {
            // After the server accepts the submission, the engine switches to its recorded answers
            // and the session drops this test as the active one.
            UserTest response = await _engine.Submit();
            _engine = new TakenTestExecutionEngine(response.Answers);
            Fetch(response);
            App.Session.ActiveTest = null;
        }

        public async Task WasSubmitted()
        {
            // Used when the test was submitted outside this model. It reloads the test from the
            // service and then does the same switch as Submit.
            var qbankService = ObjectFactory.Instance.Get<IQBankService>();
            var test = await qbankService.LoadTest(Test.TestCode);
            _engine = new TakenTestExecutionEngine(test.Answers);
            Fetch(test);
            App.Session.ActiveTest = null;
        }
        
        /// <summary>
        /// Rebuilds Questions with each item's position as its Index. A null Questions array leaves
        /// Questions null.
        /// </summary>
        void Fetch(UserTest data)
        {
            Test = data.Test;
            Context = TestExecutionContext.Resolve(data.Test.ExecutionMode);
            ClientServerTimeDifference = data.ClientServerTimeDifference;
         
            if (data.Questions != null)
            {
                Questions = new List<TestQuestion>();
                for (int i = 0; i < data.Questions.Length; i++)
                    Questions.Add(new TestQuestion { Index = i, Question = data.Questions[i] });
            }
            else
            {
                Questions = null;
            }

            // Line to preload asnwers for remote execution engine
            if (data.Answers != null)
            {
                foreach (var answer in data.Answers)
                {
                    // Answers are matched by QuestionReference. An answer for an unknown reference
                    // is ignored, and when two answers share a reference, the later one wins.
                    TestQuestion tqExist = Questions.FirstOrDefault(q => q.Question.QuestionReference == answer.QuestionReference);

                    if (tqExist != null)
                        tqExist.Answer = answer.Answer;
                }
            }
        }

        public async Task SynchronizeStateWithService()
        {
            // Every question is overwritten. Answered questions get the engine's value and all
            // others are set to null, which drops any local answer the engine does not report.
            // When a reference has several answers, the first one is used.
            var answers = (await _engine.GetAnswers()).ToList();
            var answeredRefs = answers.Select(a => a.QuestionReference).ToList();

            foreach (var question in Questions)
                question.Answer = answeredRefs.Contains(question.Question.QuestionReference) ? 
                    answers.First(a => a.QuestionReference == question.Question.QuestionReference).Answer : 
                    (int?)null;
        }

        public static async Task<TestModel> StartTest(string testcode)
        {
            // Builds a remote-engine model and starts it immediately, so the returned model
            // already has its test loaded.
            var model = await Testing(testcode);
            await model.Start();
            return model;
        }

        TestExecutionContext Context
        {
            // Before Fetch, the strict Testing rules apply.
            get { return _context ?? TestExecutionContext.Testing; }
            set { _context = value; }
        }

        public bool StrictTimeout
        {
            get { return Context.StrictTimeout; }
        }

        public bool AllowToSeeResponseIfAnswerMade
        {
            get { return Context.AllowToSeeResponseIfAnswerMade; }
        }

        public bool AllowToReviewTopic
        {
            get { return Context.AllowReviewTopic; }
        }

        public TimeSpan? TestTimeLeftSafe()
        {
            // Returns null when there is no limit, the test has not started or the test is
            // completed. Unlike TimeLeft, the result is not clamped and can be negative. For
            // example, started at 10:00, allowed 1800 s, now 10:20 and offset 0 gives 10 minutes.
            if (!Test.TimeAllowed.HasValue || Test.TimeAllowed == 0 || !Test.StartedOn.HasValue || Test.CompletedOn.HasValue)
                return null;

            return Test.StartedOn.Value.AddSeconds(Test.TimeAllowed.Value) - DateTime.UtcNow + ClientServerTimeDifference;
        }

        public TimeSpan TimeLeft() 
        {
            // A missing StartedOn falls back to DateTime's default value, which is far in the
            // past, so the result clamps to zero. A missing TimeAllowed adds 0 seconds.
            return ((Test.StartedOn ?? default(DateTime))
                .AddSeconds(Test.TimeAllowed ?? default(int)) - DateTime.UtcNow + ClientServerTimeDifference)
                .That(ts => (ts < TimeSpan.Zero) ? TimeSpan.Zero : ts);
		}

        public bool TestTimeIsOut()
        {
            // A completed test counts as out of time. An untimed or unstarted test never runs out.
            if (Test.IsCompleted)
                return true;

			if (!Test.TimeAllowed.HasValue || Test.TimeAllowed == 0 || !Test.StartedOn.HasValue)
                return false;

            return Test.StartedOn.Value.AddSeconds(Test.TimeAllowed.Value) - DateTime.UtcNow + ClientServerTimeDifference <= TimeSpan.Zero;
        }

        public bool AllowedToSeeQuestions()
        {
            // All questions was completed
            if (Test.IsCompleted || !HasTimeLimit || !StrictTimeout)
                return true;
            
            return !TestTimeIsOut();
        }
        #region Factory methods

        public static async Task<TestModel> Testing(string testcode)
        {
            var qbankService = ObjectFactory.Instance.Get<IQBankService>();
            // No request is made here. The model has no test data until Start fetches it.
            return await Task.FromResult(new TestModel(
                key: TestKey.ForTestRun(testCode: testcode),
                engine: new RemoteExecutionEngine(qbankService, testcode: testcode)));
        }

        public static async Task<TestModel> Practice(string testName, int? timePerQuestion, IEnumerable<Question> questions)
        {
            // Practice runs on a local engine over the given questions and is keyed as a local
            // practice.
            return await Task.FromResult(new TestModel(
                key: TestKey.ForLocalPractice(),
                engine: new LocalExecutionEngine(testName: testName, timePerQuestion: timePerQuestion, questions: questions)));
        }

        public static async Task<TestModel> Review(string testcode)
        {
            var qbankService = ObjectFactory.Instance.Get<IQBankService>();
            // Loads the taken test and fetches it at once, so the review model has its data and
            // replays the recorded answers.
            UserTest data = await qbankService.LoadTest(testcode);

            var model = new TestModel(
                key: TestKey.ForTestRun(testCode: testcode),
                engine: new TakenTestExecutionEngine(data.Answers));
            model.Fetch(data);

            return model;
        }

        public static async Task<TestModel> DryRun(string testcode, TestDryRunOptions options)
        {
            var qbankService = ObjectFactory.Instance.Get<IQBankService>();
            // Like Testing, this sends no request. The model stays without test data until Start.
            return await Task.FromResult(new TestModel(
                key: TestKey.ForDryRun(testCode: testcode, options: options),
                engine: new DryRunExecutionEngine(
                    service: qbankService, 
                    testcode: testcode,
                    options: options)));
        }

        public static async Task<TestModel> Load(string testcode)
        {
            var qbankService = ObjectFactory.Instance.Get<IQBankService>();
            var data = await qbankService.LoadTest(testcode);
            return Running(data);
        }

        public static TestModel Running(UserTest data)
        {
            var qbankService = ObjectFactory.Instance.Get<IQBankService>();
            // A completed test gets the replay engine. Otherwise the remote engine is used, so new
            // answers still go to the server.
            var test = new TestModel(TestKey.ForTestRun(data.Test.TestCode), data.Test.IsCompleted 
                ? (ITestExecutionEngine) new TakenTestExecutionEngine(data.Answers) 
                : (ITestExecutionEngine) new RemoteExecutionEngine(qbankService, data.Test.TestCode));
            test.Fetch(data);

            return test;
        }

        #endregion
    }
}
