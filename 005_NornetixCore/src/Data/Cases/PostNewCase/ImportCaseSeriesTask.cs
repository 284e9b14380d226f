namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// The server task that links a case to a case series; Comments explains an Error status.
/// </summary>
public record ImportCaseSeriesTask
{
	public int Id { get; set; }
	public ImportStatus Status { get; set; }
	public string Comments { get; set; }
}
