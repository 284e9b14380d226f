namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// A poll of a case: its question, options and related questions. Id stays null until the server
/// has saved it.
/// </summary>
public record Poll : IRecord<Poll>
{
	public int? Id { get; set; }
	public int SetId { get; set; }
	public string Question { get; set; }
	public bool IsActive { get; set; }
	public bool IsImported { get; set; }
	public bool IsAnswered { get; set; }
	public List<Option> Options { get; set; } = new();
	public RelatedQuestion[] RelatedQuestions { get; set; } = Array.Empty<RelatedQuestion>();

	public Poll DeepClone() => this with
	{
		Options = Options.DeepClone(),
		RelatedQuestions = RelatedQuestions.Select(x => x with { }).ToArray()
	};
}
