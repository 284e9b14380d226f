/*
 * Data contract for one activity entry: the target content link, the time it happened, the user
 * involved, a message, and related question and topic contracts.
 */
using Nornetix.Core.Data.Comments;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.DataContracts.Topics;
using Nornetix.Core.Data;

namespace Nornetix.Core.DataContracts.Activity;
public class ActivityItemContract
{
    public ContentLink Target { get; set; }
    public DateTime Date { get; set; }
    public UserBrief User { get; set; }
    public string Message { get; set; }
    public QuestionContract Question { get; set; }
    public TopicContract Topic { get; set; }
}
