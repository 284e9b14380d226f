/*
 * Links a flash card to a topic and its bullets. It lists checked, unchecked and table-row bullet
 * ids, and keeps complexity and importance as plain ints.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Cards;

public class TopicCard
{
	public int FlashCardId { get; set; }
	public string TopicBulletId { get; set; }
	public int ComplexityId { get; set; }
	public int ImportanceId { get; set; }
	public string FlashCardSourceName { get; set; }
	public int FlashCardSourceId { get; set; }
	/// <summary>
	/// These lists are not initialized, so they stay null until assigned.
	/// </summary>
	public List<string> CheckedBulletsIds { get; set; }
	public List<string> UnCheckedBulletsIds { get; set; }
	public List<string> TopicBulletTableRowsIds { get; set; }
	public string TopicBulletTableId { get; set; }
	public string Question { get; set; }
	public int TopicId { get; set; }
}
