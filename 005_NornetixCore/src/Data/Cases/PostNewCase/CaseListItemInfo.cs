/*
 * Defines a flat summary record for one case in a list: counts of images, comments, votes,
 * articles and videos, plus display fields. Strings default to empty; an unset case reads as a
 * private draft created at DateTime.MinValue.
 */
using System;

namespace Nornetix.Core.Data.Cases.PostNewCase
{
    public record CaseListItemInfo
	{
		public int Id { get; set; }
		public string Guid { get; set; } = string.Empty;
		public string ImageUrl { get; set; } = string.Empty;
		public string Title { get; set; } = string.Empty;
		public int SubspecialtyId { get; set; }
		public string TopicTitle { get; set; } = string.Empty;
		public bool IsSubmitted { get; set; }
		public DateTime CreatedAt { get; set; } = DateTime.MinValue;
		public PrivacyLevel SharingStatus { get; set; } = PrivacyLevel.Private;
		public CaseStatus CaseStatus { get; set; } = CaseStatus.Draft;
		public int PostOperationalImages { get; set; }
		public int Comments { get; set; }
		public int Votes { get; set; }
		public int Articles { get; set; }
		public int Videos { get; set; }
	}
}
