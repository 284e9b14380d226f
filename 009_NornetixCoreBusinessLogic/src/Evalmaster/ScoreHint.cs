/*
 * Hint text for one score on one criterion, identified by the ScoreId and CriterionId pair.
 */
namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class ScoreHint
    {
        public int ScoreId { get; set; }
        public int CriterionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
