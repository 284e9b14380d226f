/*
 * One answer choice: an integer option number and its text.
 */
namespace Nornetix.Core.DataContracts.QBank
{
    public class AnswerOptionContract
    {
        public int OptionNumber { get; set; }

        public string OptionText { get; set; }
    }
}
