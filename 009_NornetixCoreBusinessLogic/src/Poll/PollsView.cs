/*
 * Polls attached to one parent item of a given type, with a chart view and Skipped and CanVote
 * flags.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
namespace Nornetix.Core.BusinessLogic.Poll;
public class PollsView
{
    public int ParentId { get; set; }
    public ItemType ParentItemType { get; set; }
    public PollItem[] Polls { get; set; }
    public BubbleChart ChartView { get; set; }
    public bool Skipped { get; set; }
    public bool CanVote { get; set; }
}
