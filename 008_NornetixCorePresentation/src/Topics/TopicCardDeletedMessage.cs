/*
 * Carries the card id and topic id of a deleted topic card.
 */
using Nornetix.Core.Data.Cards;

namespace Nornetix.Core.Presentation.Topics
{
	public class TopicCardDeletedMessage
	{
		public int CardId { get; set; }
		public int TopicId { get; set; }
	}
}
