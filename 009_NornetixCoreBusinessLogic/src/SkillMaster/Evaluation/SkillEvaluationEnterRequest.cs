/*
 * Request body that SkillEvaluationService.Create sends to the HTTP service to enter an
 * evaluation.
 */
using System;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
    public class SkillEvaluationEnterRequest
    {
		/// <summary>
		/// Newtonsoft.Json omits Group from the JSON when it is null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Group { get; set; }

        public string Skill { get; set; }
        public DateTime Date { get; set; }
        public string Faculty { get; set; }
        public string Location { get; set; }
        public string VisualSignUrl { get; set; }
    }
}
