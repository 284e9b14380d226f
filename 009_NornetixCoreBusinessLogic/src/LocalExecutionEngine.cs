/*
 * Runs a timed test entirely in memory, with no server involved. The constructor fixes the
 * question set and the total time, and Start stamps the start time. Answer records one answer per
 * question reference, and a repeated answer overwrites the earlier one. Submit scores what has
 * been recorded into a summary and stamps the finish time. Start, Submit and GetAnswers all build
 * their answer lists from the same dictionary, so each one reflects the answers recorded up to
 * that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic
{
    public class LocalExecutionEngine : ITestExecutionEngine
    {
        /// <summary>
        /// Keyed by question reference, so the count of entries is the number of distinct questions
        /// answered.
        /// </summary>
        private readonly IDictionary<string, int> _answers = new Dictionary<string, int>();

        private readonly string _testName;
        private readonly Question[] _questions;
        private readonly int? _timeAllowed;
        private DateTime _started;

        public LocalExecutionEngine(string testName, int? timePerQuestion, IEnumerable<Question> questions)
        {
            _testName = testName;

            // Copies the sequence once so that later changes to the source cannot alter the length
            // used for timing and scoring.
            _questions = questions.ToArray();

            // Nullable multiplication: a null time per question gives a null total, for example 90
            // per question times 40 questions gives 3600.
            _timeAllowed = timePerQuestion * _questions.Length;
        }

        public Task<UserTest> Start()
        {
            // Submit reuses this value as the test's start time, so Start has to run first.
            _started = DateTime.UtcNow;

            var testModel = new Test(
                string.Empty,
                _testName,
                _timeAllowed,
                _questions.Length,
                default,
                _started,
                default,
                null,
                default,
                default,
                TestExecutionMode.Timed,
                default);

            return Task.FromResult(new UserTest
            {
                ClientServerTimeDifference = TimeSpan.Zero,
                Test = testModel,
                Questions = _questions,
                Answers = GetAnswersArray()
            });
        }

        public Task<UserTest> Submit()
        {
            var summary = BuildSummary();

            var userTest = new UserTest { ClientServerTimeDifference = TimeSpan.Zero };

            userTest.Test = new Test(string.Empty,
                _testName,
                _timeAllowed,
                _questions.Length,
                default,
                _started,
                DateTime.UtcNow,
                summary,
                default,
                default,
                TestExecutionMode.Timed,
                default);

            userTest.Questions = _questions;
            userTest.Answers = GetAnswersArray();

            return Task.FromResult(userTest);
        }

        public Task Answer(Question question, int answer)
        {
            _answers[question.QuestionReference] = answer;

            return Task.FromResult(0);
        }

        public Task<IEnumerable<QuestionAnswer>> GetAnswers()
        {
            return Task.FromResult<IEnumerable<QuestionAnswer>>(GetAnswersArray());
        }

        private TestSummary BuildSummary()
        {
            // ToDictionary throws if two questions share a reference, and the lookup below throws
            // for an answer whose reference is not in the set.
            var questions = _questions.ToDictionary(x => x.QuestionReference, x => x);
            var numberOfQuestions = _questions.Length;
            var numberOfCorrectAnswers = _answers.Count(a => questions[a.Key].Answer == a.Value);
            var numberOfIncorrectAnswers = _answers.Count - numberOfCorrectAnswers;
            // Example: 10 questions with 7 answered, 5 of them correct, gives 2 incorrect and 10 -
            // 5 - 2 = 3 unanswered.
            var numberOfUnansweredQuestions = numberOfQuestions - numberOfCorrectAnswers - numberOfIncorrectAnswers;

            return new TestSummary(numberOfCorrectAnswers, numberOfIncorrectAnswers, numberOfQuestions, numberOfUnansweredQuestions);
        }

        private QuestionAnswer[] GetAnswersArray()
        {
            return _answers.Select(x => new QuestionAnswer
            {
                QuestionReference = x.Key,
                Answer = x.Value
            }).ToArray();
        }
    }
}
