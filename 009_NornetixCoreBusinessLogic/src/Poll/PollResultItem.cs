/*
 * Result row for one option, holding a Count and a Total.
 */
namespace Nornetix.Core.BusinessLogic.Poll;

public class PollResultItem
{
    public int OptionId { get; set; }
    public int Count { get; set; }
    public int Total { get; set; }
}
