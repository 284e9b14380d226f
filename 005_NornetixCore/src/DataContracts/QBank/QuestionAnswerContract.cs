// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    /// <summary>
    /// Records an integer answer against a question reference string.
    /// </summary>
    public class QuestionAnswerContract
    {
        public string QuestionReference { get; set; }

        public int Answer { get; set; }
    }
}
