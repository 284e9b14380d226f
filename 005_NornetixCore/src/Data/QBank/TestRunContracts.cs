using Nornetix.Core.DataContracts.QBank;

namespace Nornetix.Core.Data.QBank
{
	/// <summary>
	/// 
	/// </summary>
	public class TestDryRunOptions
    {
		/// <summary>
		/// 
		/// </summary>
        public string? EventSessionId { get; set; }
    }

	/// <summary>
	/// 
	/// </summary>
	public class TestDryRunContract
    {
		/// <summary>
		/// 
		/// </summary>
		public string TestCode { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public string? TestName { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public IList<QuestionContract> Questions { get; set; } = null!;
	}

	/// <summary>  
	///   
	/// </summary>  
	public class TestInfo
	{
		/// <summary>  
		///   
		/// </summary>  
		public string TestCode { get; set; } = null!;

		/// <summary>  
		///   
		/// </summary>  
		public string? TestName { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public int? TimeAllowed { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public int? TimePerQuestion { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public int QuestionsCount { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public TestExamType? ExamType { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public TestExecutionMode ExecutionMode { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public TestKind Kind { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public string SpecialtyId { get; set; } = null!;

		/// <summary>  
		///   
		/// </summary>  
		public DateTime? CreatedOn { get; set; }
	}

	/// <summary>  
	///   
	/// </summary>  
	public class TestRunInfo
	{
		/// <summary>  
		///   
		/// </summary>  
		public string TestCode { get; set; } = null!;

		/// <summary>  
		///   
		/// </summary>  
		public string UserId { get; set; } = null!;

		/// <summary>  
		///   
		/// </summary>  
		public DateTime? StartedOn { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public DateTime? CompletedOn { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public TestSummaryContract? Summary { get; set; }

		/// <summary>  
		///   
		/// </summary>  
		public UserTestStateSnapshotContract? StateSnapshot { get; set; }
	}
}
