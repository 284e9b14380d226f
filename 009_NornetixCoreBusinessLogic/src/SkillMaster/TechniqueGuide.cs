/*
 * Full technique guide article returned by TechniqueGuideService.GetArticle: title, speciality,
 * authors, counts, sections of skills, progress, logo, optional competency level and evaluation
 * prerequisites.
 */
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class TechniqueGuide
	{
		/// <summary>
		/// Id of procedure.
		/// </summary>
		public string Id { get; set; }

		public MapSpecialityEntry Speciality { get; set; }
		
		public string Title { get; set; }
		
		public int CommentsCount { get; set; }
		
		public int EvidenceCount { get; set; }

		public List<UserBrief> Authors { get; set; }
		
		public List<TechniqueGuideSection> Sections { get; set; }

		public int SmProgress { get; set; }

		public int TaskProgress { get; set; }

		public string LogoUrl { get; set; }
		public string LogoLink { get; set; }

		public decimal? CompetencyLevel { get; set; }

		/// <summary>
		/// Passed to SkillEvaluationPrerequisites.PrerequisitesMet together with a Skill.
		/// </summary>
		public SkillEvaluationPrerequisites SkillEvaluationPrerequisites { get; set; }
	}
}
