/*
 * A skill in a technique guide section: status, level, steps, videos, progress values, evidence
 * PMIDs, tests and the user's action states.
 */
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class Skill
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public string Symbol { get; set; }

		public bool VisibleButOutOfTarget { get; set; }

		public ProcedureSkillStatus? SkillStatus { get; set; }

		public ProcedureSkillStatusSubInfo? SkillSubStatus { get; set; }

		public int Level { get; set; }

		public bool CanSeeRequestEvaluation { get; set; }

		public bool CanSeeSkillHistory { get; set; }

		public List<Step> Steps { get; set; }

		public List<VideoContent> Videos { get; set; }

		/// <summary>
		/// Compared against the SelfProgress threshold in
		/// SkillEvaluationPrerequisites.PrerequisitesMet.
		/// </summary>
		public int SmProgress { get; set; }

		public int TaskProgress { get; set; }

		public List<int> EvidencesPmids { get; set; }

		public List<TestItem> Tests { get; set; }

		/// <summary>
		/// PrerequisitesMet takes the first entry of each action type from this list.
		/// </summary>
		public List<SkillUserActionState> SkillActions { get; set; }
	}
}
