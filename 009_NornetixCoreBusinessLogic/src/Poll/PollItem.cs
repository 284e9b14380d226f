/*
 * One poll: its question, options, whether the user replied, and results.
 */
namespace Nornetix.Core.BusinessLogic.Poll;
public class PollItem
{
    public int Id { get; set; }
    public string Question { get; set; }
    public PollOption[] Options { get; set; }
    public bool UserReplied { get; set; }
    public PollResultItem[] Results { get; set; }
}
