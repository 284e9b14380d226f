using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// The user's progress in the pre-reading of one event session.
	/// </summary>
	public class SessionProgress
	{
		public int EventSessionId { get; set; }

		public List<SessionContentItemProgress> ContentItemsProgress { get; set; } = new List<SessionContentItemProgress>();
	}

	/// <summary>
	/// Progress in one kind of activity (ContentActivityType) of one content item, e.g. the cards of
	/// a topic.
	/// </summary>
	public class SessionContentItemProgress
	{
		public int ContentId { get; set; }

		public ItemType ContentType { get; set; }

		public ItemType ContentActivityType { get; set; }

		public int ContentActivitiesCount { get; set; }

		public int ContentActivitiesCompleted { get; set; }

		public int ContentActivitiesPercent { get; set; }

		public int ContentSelfProgressValue { get; set; }
	}
}
