/*
 * Pairs a member with a location, both as plain strings.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
    public class MemberLocation
    {
        public string Member { get; set; }

        public string Location { get; set; }
    }
}
