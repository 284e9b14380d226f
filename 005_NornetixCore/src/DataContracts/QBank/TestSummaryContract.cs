// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    /// <summary>
    /// Four independent counts for a test; nothing checks that Correct, Incorrect and Unanswered
    /// sum to Total.
    /// </summary>
    public class TestSummaryContract
    {
        public int Correct { get; set; }

        public int Incorrect { get; set; }

        public int Total { get; set; }

        public int Unanswered { get; set; }
    }
}
