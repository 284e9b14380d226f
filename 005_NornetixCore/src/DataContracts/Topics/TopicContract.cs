/*
 * Describes a topic: its id, title, content URL and format, marketing and sponsor flags, and a
 * specialty link. It also holds counts per content kind, primary images and podcast, the article,
 * question, case, video, podcast and card sets, notes, and three URIs.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Data.Videos;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Topics
{
    public class TopicContract
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string ContentUrl { get; set; }

        public TopicFormat Format { get; set; }

        public bool IsMarketingTopic { get; set; }

        public bool IsSponsorProductPlate { get; set; }

        public ObjectLink Speciality { get; set; }

        /// <summary>
        /// These counts are set independently and are not computed from the matching sets below, so
        /// they can differ from the sizes of those sets.
        /// </summary>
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

        public List<TopicNoteContract> TopicNotes { get; set; }

        public CaseSet Cases { get; set; }

        public VideoSet Videos { get; set; }

        public PodcastSet Podcasts { get; set; }

        public CardsCollection Cards { get; set; }

        /// <summary>
        /// These three are held as Uri, unlike ContentUrl, which is a plain string.
        /// </summary>
        public Uri BulletsBreakdownUrl { get; set; }

        public Uri ContentSettingsUrl { get; set; }

        public Uri ContentStatsUrl { get; set; }
    }
}
