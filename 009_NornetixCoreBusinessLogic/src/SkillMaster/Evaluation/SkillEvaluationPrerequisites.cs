/*
 * Holds progress and action thresholds and checks whether a Skill meets all of them before
 * evaluation.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
	public class SkillEvaluationPrerequisites
	{
		public int? TaskProgress { get; set; }

		public int? SelfProgress { get; set; }

		public IDictionary<ProcedureSkillUserActionTypeEnum, SkillActionPrerequisite> Actions { get; set; }

		public static bool PrerequisitesMet(SkillEvaluationPrerequisites prerequisites, Skill skill)
		{
			// A null threshold counts as 0, so it passes for any progress of 0 or more.
			var taskProgressMet = skill.TaskProgress >= prerequisites.TaskProgress.GetValueOrDefault();
			var selfProgressMet = skill.SmProgress >= prerequisites.SelfProgress.GetValueOrDefault();

			var checks = new List<bool>();
			var skillActions = skill.SkillActions.SelfOrEmpty().ToList();
			// A required action that the skill lacks adds no check, so it does not block the
			// result.
			foreach (var (type, action) in prerequisites.Actions.SelfOrEmpty())
			{
				var skillAction = skillActions.FirstOrDefault(x => x.ActionType == type);
				if (skillAction != null)
				{
					// Completed must match exactly, so a required false fails once the action is
					// completed.
					if (action.Completed != null)
						checks.Add(action.Completed.Value == skillAction.Completed);
					if (action.Progress != null)
						checks.Add(skillAction.Progress >= action.Progress);
				}
			}

			// All is true on an empty list, so with no action checks only the two progress tests
			// decide; TaskProgress 50 against a threshold of 60 fails.
			return taskProgressMet && selfProgressMet && checks.All(x => x);
		}
	}
}
