// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.TestMaster
{
    /// <summary>
    /// Summary counts with PercentCorrect as a decimal; nothing here derives it from
    /// QuestionsCorrect and QuestionsTaken.
    /// </summary>
    public class QuestionsSummaryContract
    {
        public decimal PercentCorrect { get; set; }

        public int QuestionsCorrect { get; set; }

        public int QuestionsTaken { get; set; }

        public int QuestionsRemaining { get; set; }
    }
}
