using Nornetix.Core.Data.SmartLearning;

namespace Nornetix.Core.Data.Qbank;

/// <summary>
/// 
/// </summary>
public class QuestionTimeLogUpdate
{
	/// <summary>
	/// 
	/// </summary>
	public TimeInterval[] TimeSpent { get; set; } = null!;
}
