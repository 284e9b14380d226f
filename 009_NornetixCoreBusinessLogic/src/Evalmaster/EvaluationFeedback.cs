/*
 * Two free-text notes used for each of the three feedback areas of EvaluationResults.
 */
namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class EvaluationFeedback
    {
        public string Strength { get; set; }

        public string Weakness { get; set; }
    }
}
