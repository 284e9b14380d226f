namespace Nornetix.Core.Data.Qbank
{
	/// <summary>
	/// 
	/// </summary>
	public class QuestionsSet
	{
		/// <summary>
		/// 
		/// </summary>
		public Uri? BreakdownUrl { get; set; }
	}
}
