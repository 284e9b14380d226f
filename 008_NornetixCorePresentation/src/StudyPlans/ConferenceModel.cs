/*
 * Turns the event sessions of one study-plan day into a flat list of tree nodes, and refreshes
 * topic pre-reading progress when the view starts again after a stop. The constructor walks each
 * session once and appends, in order, a title node, an optional moderators node, an optional
 * pre-reading section and timeslot sections. The shape of the timeslot sections depends on whether
 * the session is a meeting. Each topic pre-reading object is also stored under its event session
 * id, so a later progress fetch updates the same instances the Topic nodes wrap. The progress
 * request uses Tenant, GroupId and Date, which must be set when the object is initialized.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Files;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Topics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Nornetix.Core.Data.StudyPlans;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using File = Nornetix.Core.Data.Files.File;

namespace Nornetix.Core.Presentation.StudyPlans
{
    /// <summary>
    /// Acts as a lifecycle observer so the host can report stops and starts; building the model
    /// itself never starts a network request.
    /// </summary>
    public class ConferenceModel : ILifecycleObserver
    {
        /// <summary>
        /// Kept as an array so OnStart can check HasPreReading again without enumerating the
        /// caller's sequence a second time.
        /// </summary>
        private StudyPlanDayEventSession[] conferences;
        /// <summary>
        /// Stays false until the first OnStop, so the first OnStart does no fetch because the
        /// constructor's data is already current.
        /// </summary>
        private bool refreshOnStart = false;
        /// <summary>
        /// Subscription of the latest progress fetch; it is disposed before a new fetch starts, so
        /// at most one fetch at a time can reach Update.
        /// </summary>
        private IDisposable refreshing;
        /// <summary>
        /// Filled only by the constructor; nodes of one session stay together in the order title,
        /// moderators, pre-reading, then timeslot sections.
        /// </summary>
        public IList<ITreeNode> Items { get; }
        public required string Tenant { get; init; }
        public required Int32 GroupId { get; init; }
        public required DateTime Date { get; init; }

        /// <summary>
        /// Every session adds at least a title node, so this is true only when the constructor
        /// received no sessions.
        /// </summary>
        public Boolean Empty =>
            Items.Count == 0;

        /// <summary>
        /// Keyed by EventSessionId; the lists hold the same TopicPreReading instances placed in the
        /// Topic nodes, so Update changes what those nodes carry.
        /// </summary>
        readonly Dictionary<Int32, List<TopicPreReading>> topicPreReadingMap = new();

        public ConferenceModel(
            IEnumerable<StudyPlanDayEventSession> conferences,
            ITimeFormatter timeFormatter)
        {
            // Materialized once; the array is reused by OnStart.
            this.conferences = conferences.ToArray();

            Items = new List<ITreeNode>();

            foreach (var conference in this.conferences)
            {
                // Title content holds three strings: name, a time range and location; if the
                // formatter returns "9:00" and "10:30", the middle string is "9:00 - 10:30".
                var conferenceNode = new ConferenceItem(
                    new BaseTreeNodeContent<IList<String?>?>(
                        [
                            conference.Name,
                            $"{timeFormatter.Format(conference.StartTime)} - {timeFormatter.Format(conference.EndTime)}",
                            conference.Location
                        ]),
                    ConferenceItemType.Title);
                Items.Add(conferenceNode);

                // A null Moderators collection is treated like an empty one, and no node is added.
                if ((conference.Moderators?.Any() ?? false))
                {
                    // The link id is the session's EventId written as a string, and its title
                    // repeats the session name.
                    var moderatorsNode = new ConferenceItem(
                        new BaseTreeNodeContent<ConferenceModeratorsModel?>(
                            new ConferenceModeratorsModel
                            {
                                ConferenceLink = new()
                                {
                                    Id = $"{conference.EventId}",
                                    Title = conference.Name
                                },
                                Moderators = conference.Moderators.ToList()
                            }),
                        ConferenceItemType.CourseChair);
                    Items.Add(moderatorsNode);
                }

                if (conference.HasPreReading())
                {
                    var topicTreeNodes = new List<ITreeNode>();
                    // Each linked topic yields a Topic node and an entry in topicPreReadingMap for
                    // this session.
                    foreach (var linkedTopic in conference.EventSessionTopics.SelfOrEmpty())
                    {
                        var topicPreReading = GetTopicPreReading(conference, linkedTopic);
                        var topicNode = new ConferenceItem(
                            new BaseTreeNodeContent<TopicPreReading?>(topicPreReading),
                            ConferenceItemType.Topic);
                        topicTreeNodes.Add(topicNode);

                        // The list is created on a session's first topic and reused after that;
                        // two sessions with the same EventSessionId would share one list.
                        if (!topicPreReadingMap.TryGetValue(conference.EventSessionId, out var preReadingsList)) {
                            topicPreReadingMap[conference.EventSessionId] = 
                                preReadingsList = [];
                        }
                            
                        preReadingsList.Add(topicPreReading);
                    }

                    // Children follow a fixed order: topics, techniques, articles, videos, cases,
                    // exams, documents, links.
                    topicTreeNodes.AddRange(conference.EventSessionTechniques.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<LinkedTechnique?>(t),
                            ConferenceItemType.Technique)));

                    topicTreeNodes.AddRange(conference.EventSessionArticles.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<LinkedArticle?>(t),
                            ConferenceItemType.Article)));

                    topicTreeNodes.AddRange(conference.EventSessionVideos.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<LinkedVideo?>(t),
                            ConferenceItemType.Video)));

                    topicTreeNodes.AddRange(conference.EventSessionCases.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<LinkedCase?>(t),
                            ConferenceItemType.Case)));

                    // Each exam is paired with the run info whose key equals its test code; when
                    // ExamsRunInfo is null, the run info is null.
                    topicTreeNodes.AddRange(conference.EventSessionExams.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<KeyValuePair<LinkedTest, TestRunInfo?>>(
                                new KeyValuePair<LinkedTest, TestRunInfo?>(
                                    t, conference.ExamsRunInfo?.FirstOrDefault(e => e.Key == t.TestInfo.TestCode).Value)
                        ),
                            ConferenceItemType.Exam)));

                    topicTreeNodes.AddRange(conference.EventSessionDocuments.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<File?>(t),
                            ConferenceItemType.Document)));

                    topicTreeNodes.AddRange(conference.EventSessionLinks.SelfOrEmpty().Select(t =>
                        new ConferenceItem(
                            new BaseTreeNodeContent<ExternalLink?>(t),
                            ConferenceItemType.Link)));

                    // The section has no content of its own; its counts come from the session's
                    // collections, not from counting the child nodes.
                    var preReadingNode = new ConferenceSectionItem(null, ConferenceItemType.PreReading, topicTreeNodes)
                    {
                        Title = "Pre-Reading",
                        TopicsCount = conference.EventSessionTopics.Count,
                        TechniquesCount = conference.EventSessionTechniques.Count,
                        ArticlesCount = conference.EventSessionArticles.Count,
                        VideosCount = conference.EventSessionVideos.Count,
                        CasesCount = conference.EventSessionCases.Count,
                        ExamsCount = conference.EventSessionExams.Count,
                        DocumentsCount = conference.EventSessionDocuments.Count,
                        LinksCount = conference.EventSessionLinks.Count
                    };
                    Items.Add(preReadingNode);

                }

                // Meetings get one section per timeslot block; other session types get a single
                // schedule section covering all their timeslots.
                if (conference.CoreTypeId == (Int32)EventType.Meeting)
                {
                    // Timeslots without a block type are grouped under 0, so they appear only
                    // under a block whose BlockTypeId is 0; a missing key yields an empty group.
                    var timeslotByBlockTypeId = conference.Timeslots.ToLookup(t => t.BlockTypeId ?? 0);
                    // Blocks appear in the order of TimeslotBlocks, and each block takes only the
                    // timeslots with its block type id.
                    foreach (var timeslotBlock in conference.TimeslotBlocks)
                    {
                        var timeslotBlockTreeNodes = timeslotByBlockTypeId[timeslotBlock.BlockTypeId]
                            .OrderBy(t => t.StartTime)
                            .ToList();

                        // Blocks with no matching timeslots produce no section.
                        if (timeslotBlockTreeNodes.Count > 0)
                        {
                            var timeslotNodes = timeslotBlockTreeNodes
                                .Select(t =>
                                    new ConferenceItem(
                                        new BaseTreeNodeContent<Timeslot?>(t),
                                        ConferenceItemType.TimeSlot)).ToList<ITreeNode>();


                            var timeslotNode = new ConferenceSectionItem(null, ConferenceItemType.TimeslotBlock, timeslotNodes)
                            {
                                Title = timeslotBlock.Name,
                                StartTime = timeFormatter.Format(timeslotBlock.StartTime),
                                EndTime = timeFormatter.Format(timeslotBlock.EndTime),
                                Location = timeslotBlock.Location,
                            };
                            // The block's moderators are copied into the section's own Moderators
                            // list.
                            timeslotNode.Moderators.AddRange(timeslotBlock.Moderators);

                            // Counts are summed over the block's timeslots; for example, two slots
                            // with 2 and 3 topics give TopicsCount 5.
                            foreach (var t in timeslotBlockTreeNodes)
                            {
                                timeslotNode.TopicsCount += t.Attachments.Topics.Count;
                                timeslotNode.TechniquesCount += t.Attachments.Techniques.Count;
                                timeslotNode.ArticlesCount += t.Attachments.Articles.Count;
                                timeslotNode.CasesCount += t.Attachments.Cases.Count;
                                timeslotNode.VideosCount += t.Attachments.Videos.Count;
                                timeslotNode.ExamsCount += t.Attachments.Exams.Count;
                                timeslotNode.DocumentsCount += t.Attachments.Documents.Count;
                                timeslotNode.LinksCount += t.Attachments.Links.Count;
                            }

                            Items.Add(timeslotNode);
                        }
                    }
                }
                else if (conference.Timeslots?.Any() ?? false)
                {
                    var timeslotTreeNodes = conference.Timeslots
                        .OrderBy(t => t.StartTime)
                        .Select(t =>
                            new ConferenceItem(
                                new BaseTreeNodeContent<Timeslot?>(t),
                                ConferenceItemType.TimeSlot))
                        .ToList<ITreeNode>();

                    // Unlike meeting blocks, the header uses the session's own times and location.
                    var timeslotNode = new ConferenceSectionItem(null, ConferenceItemType.Schedule, timeslotTreeNodes)
                    {
                        Title = "Conference Schedule",
                        StartTime = timeFormatter.Format(conference.StartTime),
                        EndTime = timeFormatter.Format(conference.EndTime),
                        Location = conference.Location,
                    };

                    // The sums walk the unsorted timeslots, which gives the same totals as the
                    // sorted list.
                    foreach (var t in conference.Timeslots)
                    {
                        timeslotNode.TopicsCount += t.Attachments.Topics.Count;
                        timeslotNode.TechniquesCount += t.Attachments.Techniques.Count;
                        timeslotNode.ArticlesCount += t.Attachments.Articles.Count;
                        timeslotNode.CasesCount += t.Attachments.Cases.Count;
                        timeslotNode.VideosCount += t.Attachments.Videos.Count;
                        timeslotNode.ExamsCount += t.Attachments.Exams.Count;
                        timeslotNode.DocumentsCount += t.Attachments.Documents.Count;
                        timeslotNode.LinksCount += t.Attachments.Links.Count;
                    }

                    Items.Add(timeslotNode);
                }
            }
        }

        /// <summary>
        /// Finds the first progress record for this topic with activity FlashCard, which drives
        /// Cards, and the first with activity Topic, which drives Questions. It matches records by
        /// comparing the ContentId text with the topic Id.
        /// </summary>
        private static TopicPreReading GetTopicPreReading(StudyPlanDayEventSession conference, LinkedTopic linkedTopic)
        {
            var contentActivityVisit = conference.ContentItemsProgress.FirstOrDefault(x =>
                x is { ContentType: ItemType.Topic, ContentActivityType: ItemType.FlashCard } &&
                x.ContentId.ToString() == linkedTopic.Topic.Id);
            var contentActivityOpen = conference.ContentItemsProgress.FirstOrDefault(x =>
                x is { ContentType: ItemType.Topic, ContentActivityType: ItemType.Topic } &&
                x.ContentId.ToString() == linkedTopic.Topic.Id);

            var topicPreReading = new TopicPreReading
            {
                Id = linkedTopic.Topic.Id,
                Specialty = linkedTopic.Topic.Speciality,
                Title = linkedTopic.Topic.Title,
                Authors = linkedTopic.Topic.Authors,
                Open = () => ObjectFactory.Instance.Get<INavigationService>()
                    .ShowTopic(linkedTopic.Topic.AsObjectLink()),
                ViewAuthor = (id) => ObjectFactory.Instance.Get<INavigationService>().ShowUser(id),
                Cards = contentActivityVisit?.ContentActivitiesCount > 0 ? new TopicPreReading.ContentActivity
                {
                    Type = "CARD",
                    TakeButton = new()
                    {
                        Title = "Take Cards",
                        Click = () => ObjectFactory.Instance.Get<INavigationService>()
                            .ShowTopic(linkedTopic.Topic.AsObjectLink(), TopicTab.Cards),
                    }
                } : null,
                Questions = contentActivityOpen?.ContentActivitiesCount > 0 ? new TopicPreReading.ContentActivity
                {
                    Type = "QUESTION",
                    TakeButton = new()
                    {
                        Title = "Take Questions",
                        Click = () => ObjectFactory.Instance.Get<INavigationService>()
                            .ShowTopic(linkedTopic.Topic.AsObjectLink(), TopicTab.Questions),
                    }
                } : null,
            };

            // Seeds the progress state from the two records found; either record may be null.
            topicPreReading.Update(contentActivityVisit, contentActivityOpen);

            return topicPreReading;
        }

        /// <summary>
        /// For each stored session, takes the first progress entry with that EventSessionId and
        /// passes it to every topic of the session; when the response has no entry for the session,
        /// the topics receive null.
        /// </summary>
        private void Update(SessionProgress[] data)
        {
            foreach (var (sessionId, keysTopics) in topicPreReadingMap)
            {
                foreach (var leaningTopicPre in keysTopics)
                {
                    var sessionData = data.FirstOrDefault(x => x.EventSessionId == sessionId);
                    leaningTopicPre.Update(sessionData);
                }
            }
        }

        void ILifecycleObserver.OnStart()
        {
            // The refresh runs only on a start that follows a stop.
            if (refreshOnStart)
            {
                // Sessions without pre-reading add nothing to topicPreReadingMap, so no request is
                // sent when none of them has it.
                if (conferences.Any(c => c.HasPreReading()))
                {
                    // Disposing the previous subscription also cancels the token given to its
                    // unfinished request.
                    refreshing?.Dispose();
                    // The request covers the whole day for this tenant and group; results are
                    // applied on the UI scheduler, and errors go to ExceptionHandler with false
                    // instead of ending the app.
                    refreshing = Observable.FromAsync(ct => ObjectFactory.Instance
                            .Get<IApiService>()
                            .Conferences
                            .GetProgress(Tenant, GroupId, Date, ct))
                        .ObserveOn(Schedulers.UI)
                        .Subscribe(Update, ex => ExceptionHandler.Handle(ex, false));
                }
            }
        }

        /// <summary>
        /// Never reset after this, so every later start fetches progress again.
        /// </summary>
        void ILifecycleObserver.OnStop() =>
            refreshOnStart = true;

        /// <summary>
        /// Value-equal pair of event session id and topic id; the record struct compares both
        /// properties, which stay settable after construction.
        /// </summary>
        private record struct TopicPreReadingKey(Int32 EventSessionId, String TopicId) : IEquatable<TopicPreReadingKey>
        {
            public Int32 EventSessionId { get; set; } = EventSessionId;
            public String TopicId { get; set; } = TopicId;
        }
    }
}
