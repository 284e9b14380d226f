/*
 * A user's state for one action type on a skill, checked against SkillActionPrerequisite.
 */
using Nornetix.Core.BusinessLogic.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class SkillUserActionState
	{
		public ProcedureSkillUserActionTypeEnum ActionType { get; set; }
		public bool Completed { get; set; }
		public int? Progress { get; set; }
	}
}
