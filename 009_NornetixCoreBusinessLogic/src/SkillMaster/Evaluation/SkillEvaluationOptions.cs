/*
 * Group-level evaluation choices returned by SkillEvaluationService.GetOptions.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
    public class SkillEvaluationOptions
    {
        public IList<GroupSkillEvaluationOptions> Groups { get; set; }
    }
}
