/*
 * One poll choice, pairing a numeric id with its text.
 */
namespace Nornetix.Core.BusinessLogic.Polls
{
    public class Option
    {
        public int Id { get; set; }

        public string Text { get; set; }
    }
}
