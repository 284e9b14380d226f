namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// An answer option of a poll with its evidence and videos. Count and Total are the votes for it
/// and in all, null when the poll has none yet.
/// </summary>
public record Option : IRecord<Option>
{
	public int? Id { get; set; }
	public string Description { get; set; }
	public int? Count { get; set; }
	public int? Total { get; set; }
	public bool IsCurrentUserChoise { get; set; }
	public Evidence[] Evidences { get; set; } = Array.Empty<Evidence>();
	public Video[] Videos { get; set; } = Array.Empty<Video>();

	public Option DeepClone() => this with
	{
		Evidences = Evidences.Select(x => x with { }).ToArray(),
		Videos = Videos.Select(x => x with { }).ToArray()
	};
}
