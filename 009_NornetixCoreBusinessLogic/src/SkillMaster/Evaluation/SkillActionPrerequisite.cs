/*
 * Requirement on one skill action; a null property is not checked.
 */
using System;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
	public class SkillActionPrerequisite
	{
		public bool? Completed { get; set; }
		
		public int? Progress { get; set; }
	}
}
