/*
 * Pairs a poll id with the option the user chose.
 */
namespace Nornetix.Core.BusinessLogic.Poll;
public class PollAnswer
{
    public int PollId { get; set; }
    public int OptionId { get; set; }
}
