using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.BusinessLogic.QBank.TestConstruction;

namespace Nornetix.Core.BusinessLogic
{
    /// <summary>
    /// The choices for the personal test being built, kept for the session so they survive leaving
    /// the screens. Each change of the questions filter gets a new stamp, so a screen can tell
    /// whether the filter was changed elsewhere since it last read it.
    /// </summary>
    public class CreateTestConfig
    {
        public QuestionsFilter QuestionsFilter { get; private set; }

        public string QuestionsFilterStamp { get; private set; } = NewStamp();

        public int TestLength { get; set; }

        /// <summary>
        /// Seconds; null means no limit.
        /// </summary>
        public int? TimePerQuestion { get; set; }

        public TestMode Mode { get; set; }

        public string TestName { get; set; }

        /// <returns>The new stamp.</returns>
        public string SetQuestionsFilter(QuestionsFilter filter)
        {
            QuestionsFilter = filter;
            QuestionsFilterStamp = NewStamp();
            return QuestionsFilterStamp;
        }

        /// <summary>
        /// Starts another test: the filter of the last one is dropped, the test properties stay.
        /// </summary>
        public void NewTest()
        {
            SetQuestionsFilter(null);
        }

        /// <summary>
        /// Back to the defaults: no filter, no name, no time limit.
        /// </summary>
        public void Reset()
        {
            SetQuestionsFilter(null);
            TestLength = default;
            TimePerQuestion = null;
            Mode = default;
            TestName = null;
        }

        private static string NewStamp() => Guid.NewGuid().ToString("N");
    }
}
