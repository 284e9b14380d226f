/*
 * One flash card row in a list, with specialty, topic, complexity, importance, progress, tag flag,
 * last repetition date and a summary of the user's responses.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Qbank;

namespace Nornetix.Core.Data.Cards;

public class CardListItem
{
	public int Id { get; set; }
	public ObjectLink Specialty { get; set; }
	public ObjectLink Topic { get; set; }
	public Level Complexity { get; set; }
	public EvidenceType Importance { get; set; }
	public int Progress { get; set; }
	public bool IsTagged { get; set; }
	/// <summary>
	/// Null when no repetition date has been set.
	/// </summary>
	public DateTime? LastRepetitionDate { get; set; }
	public UserResponseSummary ResponseSummary { get; set; }
}
