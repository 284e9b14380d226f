/*
 * Totals for answered questions: percent correct and the counts of correct, taken and remaining
 * questions.
 */
namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public class QuestionsSummary 
	{
		public decimal PercentCorrect { get; set; }
		public int QuestionsCorrect { get; set; }
		public int QuestionsTaken { get; set; }
		public int QuestionsRemaining { get; set; }
		
		/// <summary>
		/// Leaves all four values at zero.
		/// </summary>
		public QuestionsSummary()
		{
		}
		
		public QuestionsSummary(decimal percentCorrect, int questionsCorrect, int questionsTaken, int questionsRemaining)
		{
			PercentCorrect = percentCorrect;
			QuestionsCorrect = questionsCorrect;
			QuestionsTaken = questionsTaken;
			QuestionsRemaining = questionsRemaining;
		}
	}
}
