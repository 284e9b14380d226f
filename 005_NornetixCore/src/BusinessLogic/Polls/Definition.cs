/*
 * Holds a poll question and the array of options it offers.
 */
namespace Nornetix.Core.BusinessLogic.Polls
{
    public class Definition
    {
        public string Question { get; set; }
        public Option[] Options { get; set; }
    }
}
