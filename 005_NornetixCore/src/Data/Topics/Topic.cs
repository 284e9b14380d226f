/*
 * Holds a topic as settable data: its id, title and content address, a count for each content
 * type, and the content sets themselves. The counts are stored apart from the sets and nothing
 * here keeps them in step, so a count can differ from what a loaded set holds. Only TopicNotes
 * starts as an empty list; the arrays, sets, links and addresses stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.Data.Topics
{
	/// <summary>
	/// A topic with its content sets and the user's notes. IsOffline marks a topic read from the
	/// offline content.
	/// </summary>
	public class Topic
	{
		/// <summary>
		/// Leaves every property except TopicNotes at its default.
		/// </summary>
		public Topic()
		{
		}

		public Topic(string id, string title, string contentUrl)
		{
			Id = id;
			Title = title;
			ContentUrl = contentUrl;
		}

		public string Id { get; set; }

		public string Title { get; set; }

		public string ContentUrl { get; set; }

		public TopicFormat Format { get; set; }

		public bool IsMarketingTopic { get; set; }

		public bool IsOffline { get; set; }

		public ObjectLink Speciality { get; set; }

		public UserBrief[] Authors { get; set; }

		public UserBrief[] Sponsors { get; set; }

		public int QuestionsCount { get; set; }

		public int CasesCount { get; set; }

		public int VideosCount { get; set; }

		public int PodcastsCount { get; set; }

		public int TechniquesCount { get; set; }

		public int EvidencesCount { get; set; }

		public LinkedImage[] PrimaryImages { get; set; }

		public ObjectLink PrimaryPodcast { get; set; }

		public ArticleSet Articles { get; set; }

		public QuestionsSet Questions { get; set; }

		public List<ITopicNote> TopicNotes { get; set; } = new List<ITopicNote>();

		public CaseSet Cases { get; set; }

		public VideoSet Videos { get; set; }

		public PodcastSet Podcasts { get; set; }

		public CardsCollection Cards { get; set; }

		public Uri BulletsBreakdownUrl { get; set; }

		public Uri ContentSettingsUrl { get; set; }

		public Uri ContentStatsUrl { get; set; }

		/// <summary>
		/// Builds the link from Id and Title only; a topic made with the empty constructor yields a
		/// link with a null id and title.
		/// </summary>
		public ObjectLink AsObjectLink() => new ObjectLink(Id, Title);
	}
}
