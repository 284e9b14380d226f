namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// When an image or video was taken, relative to the numbered procedure. A record, so two equal
/// values match.
/// </summary>
public record OperationTypeInfo
{
	public TimeReference TimeReference { get; set; }
	public int ProcedureNumber { get; set; }
}
