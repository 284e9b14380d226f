namespace Nornetix.Core.Data.Qbank
{
	/// <summary>
	/// 
	/// </summary>
	public class UserResponseHistoryRecord
	{
		/// <summary>
		/// 
		/// </summary>
		public DateTimeOffset Date { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public bool IsCorrect { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public bool IsReview { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class UserResponseSummary
	{
		/// <summary>
		/// 
		/// </summary>
		public int Count { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int CorrectInRow { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int PercentageCorrect { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public IList<UserResponseHistoryRecord>? History { get; set; }
	}
}
