/*
 * Runs debounced, cancellable searches and reports each run through events. Search stores the
 * query and executes an AsyncAction, which then calls StartSearch. StartSearch builds a paged
 * collection that loads 20 results at a time. It asks the search service when the network is
 * reachable, or filters offline topic titles when it is not and the user may use offline topics.
 * The first page is loaded before the collection is passed to SearchDone. A failure raises
 * SearchFail, and SearchEnded follows either outcome. Initialize sets the search types that every
 * online service call receives.
 */
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Search
{
	public class SearchViewModel : ViewModel, IScreen, ITrackable
	{
		#region Events

		public event EventHandler SearchBegan;

		public event EventHandler<InfiniteCollection<SearchItem>> SearchDone;

		public event EventHandler<Exception> SearchFail;

		public event EventHandler SearchEnded;

		#endregion

		#region Commands

		public ICommand ShowKeywordSearchResult { get; }

		#endregion

		public SearchViewModel(ISearchService searchService, INavigationService navigation, ITopicsService topics)
		{
			_searchService = searchService;
			this.navigation = navigation;
			this.topics = topics;
			ShowKeywordSearchResult = new RelayCommand<string>(ExecuteShowKeywordSearchResult);

			// Done, Fail and Always map the action's outcome onto the public events, and Debounced
			// lets rapid successive Search calls collapse into fewer runs of StartSearch.
			_searching = new AsyncAction<InfiniteCollection<SearchItem>>(StartSearch)
				.Done(OnDone)
				.Fail(OnFail)
				.Always(OnEnd)
				.Debounced(DebounceDelay)
			;
		}

		internal void Initialize(params string[] searchTypes)
		{
			_searchTypes = searchTypes;
		}

		public async Task Search(string query)
		{
			_query = query;
			await _searching.Execute();
		}

		public void StopSearch()
		{
			// Cancelling fires the token registration in StartSearch, which stops the collection
			// from loading further.
			_searching.Cancel();
		}

		#region Command handlers

		private void ExecuteShowKeywordSearchResult(string searchQuery)
		{
			navigation.ShowKeywordSearchResult(searchQuery);
		}

		#endregion

		#region Properties

		private string _query;
		private readonly ISearchService _searchService;
		private readonly ITopicsService topics;
		private readonly INavigationService navigation;
		private readonly ICancelableAction _searching;
		private string[] _searchTypes;

		private TechniqueGuideMap _tgMap;

		private const int SearchHitsChunkSize = 20;

		private const int DebounceDelay = 300;

		#endregion

		public bool CanUseOfflineTopics => UserHasPermission(UserPermission.ManageOfflineTopics);

		private async Task<InfiniteCollection<SearchItem>> StartSearch(CancellationToken token)
		{
			if (SearchBegan != null)
				SearchBegan(this, EventArgs.Empty);

			// Copied into a local so every later page of this collection keeps using this query,
			// even after a new Search call changes _query.
			var query = _query;
			var results = InfiniteCollection.Paged<SearchItem>(async (options, ct) =>
			{
				// Any network state other than None, including limited access, takes the online
				// path.
				if (Connectivity.NetworkAccess != NetworkAccess.None)
				{
					var result = await _searchService.Search(query, options, _searchTypes, ct).ConfigureAwait(false);

					return result.ConvertTakeResult(item => new SearchItem(navigation, item));
				}

				if (CanUseOfflineTopics)
				{
					// The offline topics are collected into a list so they can be filtered twice,
					// once for the requested page and once for the total count.
					var topics = new List<ObjectLink>();
					topics.AddRange(this.topics.GetOfflineTopicMap());
					var topicMap = await this.topics.GetOfflineTopicFullMap();
					// Matching is case-insensitive because both sides are lowercased, so the query
					// "card" matches "Cardiology". Topics with empty titles are skipped, and Skip
					// and Take apply after filtering.
					List<SearchHit> searchHits = topics.Where(x => !string.IsNullOrEmpty(x.Title) && x.Title.ToLower().Contains(query.ToLower())).Skip(options.Skip).Take(options.Take).Select(t =>
					{
						// The category is the Id of the first specialty that has the topic in any
						// of its chapters, or null when the full map is null or no specialty holds
						// it.
						var category = topicMap?.Specialities
							.FirstOrDefault(sp => sp.Sections.Any(sec => sec.Chapters.Any(c => c.Topics.Select(t => t.Id).Contains(t.Id))))
							?.Id;
						return new SearchHit
						{
							Type = "Topic",
							Id = t.Id,
							Title = t.Title,
							Category = category
						};
					}).ToList();

					// The total passed is the count of offline topics whose titles match the
					// query.
					return TakeResult
							.For(searchHits, options, topics.Count(x => !string.IsNullOrEmpty(x.Title) && x.Title.ToLower().Contains(query.ToLower())))
							.ConvertTakeResult(item => new SearchItem(navigation, item));
				}

				// When offline without the permission, the search returns an empty result instead
				// of failing.
				return TakeResult.Empty<SearchItem>();
			}, SearchHitsChunkSize);

			// If cancellation arrives while the first page is loading, loading stops. The using
			// disposes the registration once that page is done, so later GetMore calls are not
			// affected.
			using (token.Register(() => { results.StopLoading(); }))
				if (!token.IsCancellationRequested)
					await results.GetMore();

			return results;
		}

		private void OnDone(InfiniteCollection<SearchItem> results)
		{
			if (SearchDone != null)
				SearchDone(this, results);
		}

		private void OnFail(Exception exception)
		{
			if (SearchFail != null)
				SearchFail(this, exception);
		}

		private void OnEnd()
		{
			if (SearchEnded != null)
				SearchEnded(this, EventArgs.Empty);
		}

		#region Implementation of ITrackable

		public Screen GetScreenInfo()
		{
			return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.Search };
		}

		#endregion
	}
}
