/*
 * Holds a tree of specialities, sections, chapters and topics, plus two lookups keyed by topic id.
 * The constructor fills both lookups once, from the speciality list. FromJson deserializes with
 * Newtonsoft.Json, and FromData copies the data tree into entry objects, passing each nested
 * collection through SelfOrEmpty. GetRelatedTopics combines the speciality lookup with the tree to
 * return every topic sharing a topic's speciality.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.DataContracts.Topics;
using Nornetix.CrossCutting.Extensions;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.Topics;

public class TopicMap
{
    /// <summary>
    /// Maps a topic id to its speciality id; if one topic id sits under several specialities, the
    /// last in list order wins because BuildMap overwrites.
    /// </summary>
    private readonly IDictionary<string, string> _topic2Speciality = new Dictionary<string, string>();
    /// <summary>
    /// Maps a topic id to its ObjectLink, with the same last-wins rule for repeated ids.
    /// </summary>
    private readonly IDictionary<string, ObjectLink> _topics = new Dictionary<string, ObjectLink>();
    /// <summary>
    /// Only BuildMap in the constructor fills the lookups, so topics added to this list afterwards
    /// are missing from them.
    /// </summary>
    public List<SpecialityEntry> Specialities { get; private set; }

    public TopicMap(List<SpecialityEntry> specialities)
    {
        Specialities = specialities;
        // BuildMap reads Specialities, so it must run after the assignment above.
        BuildMap();
    }

    public static TopicMap FromJson(string json)
    {
        Data.Topics.TopicMap data = JsonConvert.DeserializeObject<Data.Topics.TopicMap>(json);
        return FromData(data);
    }

    /// <summary>
    /// The data argument itself is dereferenced directly; only the nested collections go through
    /// SelfOrEmpty.
    /// </summary>
    public static TopicMap FromData(Data.Topics.TopicMap data)
    {
        return new TopicMap(
            data.Categories
                .SelfOrEmpty()
                .Select(
                    x =>
                        new SpecialityEntry(
                            x.Specialty.Id,
                            x.Specialty.Title,
                            x.Sections
                                .SelfOrEmpty()
                                .Select(
                                    s =>
                                        new SectionEntry(
                                            s.Title,
                                            s.Chapters
                                                .SelfOrEmpty()
                                                .Select(
                                                    c =>
                                                        new ChapterEntry(
                                                            c.Title,
                                                            c.Topics
                                                                .SelfOrEmpty()
                                                                .Select(
                                                                    t =>
                                                                        new ObjectLink(t.Id, t.Title)
                                                                )
                                                                .ToList()
                                                        )
                                                )
                                                .ToList()
                                        )
                                )
                                .ToList()
                        )
                )
                .ToList()
        );
    }

    public string GetSpecialityForTopic(string topicId)
    {
        // An unknown id gives null; a null topicId makes the dictionary's TryGetValue throw
        // ArgumentNullException.
        return _topic2Speciality.TryGetValue(topicId, out string specialityId) ? specialityId : null;
    }

    public ObjectLink[] GetRelatedTopics(ObjectLink topic)
    {
        // Example: for a topic under speciality "S1", this returns every topic in every section
        // and chapter of S1, the topic itself included. For a topic not in the map, it returns an
        // array holding only that topic.
        string speciality = GetSpecialityForTopic(topic.Id);
        return speciality != null
            ? Specialities
                .Where(x => x.Id == speciality)
                .SelectMany(x => x.Sections)
                .SelectMany(x => x.Chapters)
                .SelectMany(x => x.Topics)
                .ToArray()
            : new[] { topic };
    }

    public bool HasTopic(string topicId)
    {
        return _topics.ContainsKey(topicId);
    }

    public ObjectLink FindTopic(string topicId)
    {
        return _topics.TryGetValue(topicId, out ObjectLink topic) ? topic : null;
    }

    private void BuildMap()
    {
        foreach(SpecialityEntry speciality in Specialities)
        {
            // Flattens sections and chapters, so each topic is registered against the speciality
            // that contains it.
            foreach(ObjectLink topic in speciality.Sections.SelectMany(x => x.Chapters).SelectMany(x => x.Topics))
            {
                _topic2Speciality[topic.Id] = speciality.Id;
                _topics[topic.Id] = topic;
            }
        }
    }
}
