namespace Nornetix.Core.Data.Polls;

/// <summary>
/// 
/// </summary>
public record CommentCountResponse
{
	/// <summary>
	/// 
	/// </summary>
	public int Total { get; set; }
}
