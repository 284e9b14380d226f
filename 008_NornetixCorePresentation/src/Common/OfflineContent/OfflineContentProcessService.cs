/*
 * Unpacks a downloaded topics pack to disk, records its topics in a local database and publishes
 * the resulting offline topic list. ProcessContent passes over the stream twice, each time through
 * filesProcessor with a helper built from the pack metadata. The first pass covers the resources
 * section, when the metadata lists one; the second covers the files after it. It then stores one
 * entry per topic and publishes every stored entry as links. GetLoadedTopics reads the same
 * entries back as id-to-row-version pairs.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.OfflineContent;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
	public class OfflineContentProcessService : IOfflineContentProcessService
	{
		/// <summary>
		/// An observable of change command itself (not in the context of concrete topic).
		/// </summary>
		public IObservable<List<ObjectLink>> OfflineTopicMapChanged => offlineTopicsMap;
		/// <summary>
		/// An observable of progress percent value of loading offline content in progress (not in the context of concrete topic).
		/// </summary>
		public IObservable<int> ContentLoadedPercentChanged => contentLoadedPercent;

		/// <summary>
		/// Plain subjects keep no past values, so subscribers only get values published after they
		/// subscribe.
		/// </summary>
		private readonly Subject<List<ObjectLink>> offlineTopicsMap = new Subject<List<ObjectLink>>();
		private readonly Subject<int> contentLoadedPercent = new Subject<int>();

		private readonly TopicFilesProcessor filesProcessor;
		private readonly IOfflineContentRepository offlineTopicsRepository;
		private readonly BaseOfflineContentDirectories offlineContentDirectories;
		private readonly ITopicsService topics;

		private IProcessHelper processHelper;

		private int currentContentLoadedPercent;
		/// <summary>
		/// The setter raises ContentLoadedPercentChanged only when the value differs, so writing 40
		/// twice sends one notification.
		/// </summary>
		public int CurrentContentLoadedPercent
		{
			get => currentContentLoadedPercent;
			set
			{
				if (currentContentLoadedPercent != value)
				{
					currentContentLoadedPercent = value;
					contentLoadedPercent.OnNext(currentContentLoadedPercent);
				}
			}
		}

		public OfflineContentProcessService(ITopicsService topics, TopicFilesProcessor filesProcessor, BaseOfflineContentDirectories offlineContentDirectories)
		{
			this.filesProcessor = filesProcessor;
			this.topics = topics;
			this.offlineContentDirectories = offlineContentDirectories;

			// The database file localtopics.db sits in the local cache directory; when that
			// directory is empty or null, the repository field stays null.
			if (!string.IsNullOrEmpty(App.LocalCacheDirectory))
			{
				offlineTopicsRepository = new OfflineTopicsRepository(Path.Combine(App.LocalCacheDirectory, "localtopics.db"));
			}
		}

		/// <summary>
		/// Gets a topic origin links.
		/// </summary>
		private List<ObjectLink> GetRemoteTopisMap(string sessionId)
		{
			using (var sr = File.OpenText(Path.Combine(offlineContentDirectories.TopicsStorageDirectory, "map_" + sessionId + ".json")))
			{
				return (List<ObjectLink>)new JsonSerializer().Deserialize(sr, typeof(List<ObjectLink>));
			}
		}

		/// <summary>
		/// Processes a resources section of file.
		/// </summary>
		private void ProcessResourcesContent(TopicsContent topicsContent, Stream packFileStream)
		{
			processHelper = new TopicsResourcesProcessHelper(topicsContent.Metadata, offlineContentDirectories);
			filesProcessor.Process(packFileStream, processHelper);
		}

		public async Task ProcessContent(TopicsContent topicsContent, Stream packFileStream)
		{
			// Rewinds the stream so the resources section, which the pack begins with, is read
			// from its start.
			packFileStream.Seek(0, SeekOrigin.Begin);

			var resourcesMissed = topicsContent.Metadata.ResourcesFilesInfo == null;
			//firstly we process resources files.
			if (!resourcesMissed)
			{
				ProcessResourcesContent(topicsContent, packFileStream);
			}
			//then we process other files.
			processHelper = new TopicsProcessHelper(
				topicsContent.Metadata,
				offlineContentDirectories);

			if (!resourcesMissed)
			{
				// Moves past the resources section to the other files, at the sum of the
				// ResourcesFilesInfo values; for example, values 100 and 250 put them at offset
				// 350.
				packFileStream.Seek(topicsContent.Metadata.ResourcesFilesInfo.Sum(v => v.Value), SeekOrigin.Begin);
			}

			filesProcessor.Process(packFileStream, processHelper);
			// Stores one entity per topic in FilesInfo, keyed by the id as text, with its id, row
			// version and format serialized to JSON in SerializedData.
			await offlineTopicsRepository.PutItems(topicsContent.Metadata.FilesInfo.Select(t => new IOfflineContentRepository.OfflineEntity
			{
				Id = t.Id.ToString(),
				Title = t.Title,
				SerializedData = JsonConvert.SerializeObject(new IOfflineContentProcessService.OfflineTopicEntity
				{
					Id = t.Id.ToString(),
					RowVersion = t.RowVersion,
					Format = t.Format
				})
			}).ToList());

			// The published map is built from every item the repository returns, not only the
			// topics in this pack.
			var topicLinks = (await offlineTopicsRepository.GetItems()).Select(t => new ObjectLink(t.Id, t.Title)).ToList();
			MapLoadedTopics(topicLinks);
		}

		/// <summary>
		/// A null argument is published as an empty list, so subscribers never receive null.
		/// </summary>
		public void ChangeOfflineTopicsMapValueTo(List<ObjectLink> value = null) => offlineTopicsMap.OnNext(value ?? new List<ObjectLink>());

		/// <summary>
		/// Get last downloaded topics.
		/// </summary>
		/// <returns>Dictionary where keys - topic id, values - topic version id.</returns>
		public async Task<Dictionary<int, string>> GetLoadedTopics()
		{
			var loaded = new Dictionary<int, string>();
			var offlineEntities = await offlineTopicsRepository.GetItems();
			if (offlineEntities.Count != 0)
			{
				// Text ids are parsed to ints and ordered numerically, so "12" and "3" become keys
				// 3 then 12; each value is the RowVersion read back from the entity's JSON.
				loaded = offlineEntities.OrderBy(t => Convert.ToInt32(t.Id)).ToDictionary(k => Convert.ToInt32(k.Id),
				v => JsonConvert.DeserializeObject<IOfflineContentProcessService.OfflineTopicEntity>(v.SerializedData).RowVersion);
			}
			return loaded;
		}

		private void MapLoadedTopics(List<ObjectLink> loadedTopics)
		{
			// Hands the list to the topics service first, then publishes the same list on
			// OfflineTopicMapChanged.
			topics.SetOfflineTopicMap(loadedTopics);
			ChangeOfflineTopicsMapValueTo(loadedTopics);
		}
	}
}
