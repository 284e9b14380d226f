/*
 * Builds personal tests and practice question sets through the API client, always scoped to the
 * current tenant. The file also holds small immutable result types: startup versions, score
 * summaries and state snapshots. TestDryRun is the exception, with settable properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.Data;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Http;
using DC = Nornetix.Core.DataContracts;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public class TestConstructionService : ITestConstructionService
    {
        private readonly IApiService _api;

        public TestConstructionService(IApiService api)
        {
            _api = api;
        }

        public async Task<string> CreatePersonalTest(TestConstruction.PersonalTestDefinition definition)
        {
            // Questions are ordered RandomPerUser. A null filter sends null Filters, and
            // NumberOfQuestions becomes the bundle size. Only the code of the created test
            // definition is returned.
            var construction = new Data.QBank.Construction.PersonalTestConstruction
            {
                TestName = definition.TestName,
                TimePerQuestion = definition.TimePerQuestion,
                ExecutionMode = definition.ExecutionMode,

                QuestionsBundle = new Data.QBank.Lookup.QuestionBundleDefinition()
                {
                    Order = Data.QBank.Lookup.QuestionOrder.RandomPerUser,
                    QuestionsLookup = new Data.Qbank.Lookup.QuestionsLookup()
                    {
                        TestPurpose = Data.Qbank.Construction.TestPurpose.Personal,
                        Filters = definition.QuestionsFilter?.Values
                    },
                    Size = definition.NumberOfQuestions
                }
            };
            // ConfigureAwait(false) means the code after the await does not need the caller's
            // synchronization context.
            var testDefinition = await _api.TestDefinitions.CreatePersonalTest(Tenant.Current.Id, construction, CancellationToken.None).ConfigureAwait(false);
            return testDefinition.TestCode;
        }

        /// <summary>
        /// Requests the question body, its answer (the practice is scored on the device) and its
        /// topic links in one scope; with a null filter no filter values are sent.
        /// </summary>
        public async Task<IEnumerable<Question>> GetQuestionsForPersonalPractice(QuestionsFilter filter, int count)
        {
            // Unlike CreatePersonalTest, this sets no question order.
            var definition = new Nornetix.Core.Data.QBank.Lookup.QuestionBundleDefinition()
            {
                QuestionsLookup = new Data.Qbank.Lookup.QuestionsLookup()
                {
                    TestPurpose = Data.Qbank.Construction.TestPurpose.Personal,
                    Filters = filter?.Values
                },
                Size = count
            };
            var questions = await _api.QuestionsLookup.GetQuestions(Tenant.Current.Id, definition, DC.QBank.QuestionScopeContract.Body | DC.QBank.QuestionScopeContract.Response | DC.QBank.QuestionScopeContract.Links, CancellationToken.None).ConfigureAwait(false);
            // ToArray maps the results once, so enumerating the result again does not repeat the
            // mapping.
            return questions.Select(x => x.AsQuestion()).ToArray();
        }
    }

    public class TestDryRun
    {
        public string TestCode { get; set; }
        public string TestName { get; set; }
        public IList<Question> Questions { get; set; }
    }

    /// <summary>
    /// Set only through the constructor. TestStartupVersionsTypeHelper reads its confirmation flag
    /// and its test's started state.
    /// </summary>
    public class TestStartupVersion
    {
        public bool RequireConfirmation { get; }
        public bool AsPassResident { get; }
        public Test Test { get; }

        public TestStartupVersion(bool requireConfirmation, bool asPassResident, Test test)
        {
            RequireConfirmation = requireConfirmation;
            AsPassResident = asPassResident;
            Test = test;
        }
    }

    /// <summary>
    /// Stores the counts as given. The constructor does not check that they add up.
    /// </summary>
    public class TestSummary
    {
        public int Correct { get; private set; }
        public int Incorrect { get; private set; }
        public int Total { get; private set; }
        public int Unanswered { get; private set; }

        /// <summary>
        /// Returns percentage in the range [0..100]
        /// </summary>
        public double PercentCorrect
        {
            get
            {
                // A zero total gives 0 instead of dividing by zero.
                if (Total == 0)
                    return 0;

                // value is floored to the integer
                // NOTE: an entire accumulated test must not have 100% marker, if not all responses were answered
                return Math.Floor(100.0 * Correct / Total);
            }
        }

        public TestSummary(int correct, int incorrect, int total, int unanswered)
        {
            Correct = correct;
            Incorrect = incorrect;
            Total = total;
            Unanswered = unanswered;
        }
    }

    /// <summary>
    /// Pairs a user test state with the UTC time it was recorded. Both values are fixed at
    /// construction.
    /// </summary>
    public class UserTestStateSnapshot
    {
        public DateTime DateUTC { get; }
        public UserTestState State { get;  }

        public UserTestStateSnapshot(DateTime dateUTC, UserTestState state)
        {
            DateUTC = dateUTC;
            State = state;
        }
    }
}
