/*
 * Plain data holder for a skill evaluation ticket, with Procedure and Skill as ObjectLink
 * references, an int Level, sender and creation time.
 */
using System;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.Tickets;

public class SkillEvaluationTicket
{
    public string Id { get; set; }
    public GroupMemberBrief Sender { get; set; }
    public ObjectLink Procedure { get; set; }
    public ObjectLink Skill { get; set; }
    public int Level { get; set; }
    public DateTime CreatedOn { get; set; }
}
