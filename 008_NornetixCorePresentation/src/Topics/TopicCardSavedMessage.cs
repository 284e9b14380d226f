/*
 * Carries a saved topic card together with the id of its topic.
 */
using Nornetix.Core.Data.Cards;

namespace Nornetix.Core.Presentation.Topics
{
	public class TopicCardSavedMessage
	{
		public TopicCard TopicCard { get; set; }
		public int TopicId { get; set; }
	}
}
