namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// When an image or video was taken, relative to the numbered procedure. A record, so two equal
/// values match.
/// </summary>
public record OperationTypeInfo : IComparable<OperationTypeInfo>
{
	public TimeReference TimeReference { get; set; }
	public int ProcedureNumber { get; set; }

	/// <summary>
	/// Orders by procedure, then by time within it: before all, during, after.
	/// </summary>
	public int CompareTo(OperationTypeInfo? other)
	{
		if (other is null)
		{
			return 1;
		}

		var byProcedure = ProcedureNumber.CompareTo(other.ProcedureNumber);
		return byProcedure != 0 ? byProcedure : TimeReference.CompareTo(other.TimeReference);
	}
}
