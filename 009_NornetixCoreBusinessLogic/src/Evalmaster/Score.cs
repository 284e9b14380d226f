/*
 * One selectable score with an id and a title; ScoreHint.ScoreId pairs with its Id.
 */
namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class Score
    {
        public int Id { get; set; }
        public string Title { get; set; }
    }
}
