/*
 * An evaluation criterion with an id, a title and a description; ScoreHint.CriterionId pairs with
 * its Id.
 */
namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class Criterion
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
