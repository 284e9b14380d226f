using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.SmartLearning;

namespace Nornetix.Core.Data.Qbank
{
	/// <summary>
	/// 
	/// </summary>
	public class QuestionListItem
	{
		/// <summary>
		/// 
		/// </summary>
		public string Id { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public string Code { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public ObjectLink Specialty { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public ObjectLink? Topic { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public Level Complexity { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public EvidenceType Importance { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int Progress { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public bool IsTagged { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public DateTime? LastRepetitionDate { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public UserResponseSummary? ResponseSummary { get; set; }
	}
}
