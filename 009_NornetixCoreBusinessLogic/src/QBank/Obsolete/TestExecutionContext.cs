/*
 * Provides three fixed rule sets, chosen by test execution mode. TestModel uses them to decide
 * whether answers are visible during a run, whether topics may be reviewed, and whether the time
 * limit is enforced.
 */
using System;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete
{
    public class TestExecutionContext
    {
        /// <summary>
        /// Learning and TestingWithTips have their own sets. Every other mode maps to Testing,
        /// which allows the least.
        /// </summary>
        public static TestExecutionContext Resolve(Data.QBank.TestExecutionMode mode)
        {
            if (mode == Data.QBank.TestExecutionMode.Learning)
                return Learning;

            if (mode == Data.QBank.TestExecutionMode.TestingWithTips)
                return TestingWithTips;

            return Testing;
        }

        /// <summary>
        /// The strictest set: responses are hidden during the run, topic review is off and the time
        /// limit is enforced.
        /// </summary>
        public static readonly TestExecutionContext Testing = new TestExecutionContext()
        {
            AllowToSeeResponseIfAnswerMade = false,
            AllowReviewTopic = false,
            StrictTimeout = true
        };

        public static readonly TestExecutionContext TestingWithTips = new TestExecutionContext()
        {
            AllowToSeeResponseIfAnswerMade = false,
            AllowReviewTopic = true,
            StrictTimeout = true
        };

        /// <summary>
        /// The only set that shows responses once an answer is made and does not enforce the time
        /// limit.
        /// </summary>
        public static readonly TestExecutionContext Learning = new TestExecutionContext()
        {
            AllowToSeeResponseIfAnswerMade = true,
            AllowReviewTopic = true,
            StrictTimeout = false
        };

        /// <summary>
        /// The setters are private, so only the initializers above set these values. The three
        /// shared instances do not change after creation.
        /// </summary>
        public bool AllowToSeeResponseIfAnswerMade { get; private set; }
        public bool AllowReviewTopic { get; private set; }
        public bool StrictTimeout { get; private set; }
    }
}
