using Nornetix.Core.Data.Qbank.Construction;

namespace Nornetix.Core.Data.Qbank.Lookup;

/// <summary>
/// 
/// </summary>
public class QuestionsLookup
{
	/// <summary>
	/// 
	/// </summary>
	public TestPurpose TestPurpose { get; set; }

	/// <summary>
	/// 
    /// </summary>
    public string GroupId { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public IDictionary<string, object>? Filters { get; set; }
}
