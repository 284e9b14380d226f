/*
 * Shows a paged, endlessly scrolling list of questions fetched from a URL given at initialization,
 * and keeps each row's progress and tag in step in both directions. Initialize must run before the
 * first load, since LoadQuestions returns an empty page while the URL is null. Edits on a row go
 * out through the callbacks that BuildItem attaches. Changes reported by the mastery and content
 * services come back through subscriptions set up in OnStartup, which update the matching loaded
 * row on the UI scheduler. OnDestroy disposes those subscriptions.
 */
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Common;
using System.Linq;
using Nornetix.Core.Infrastructure.Exceptions;

namespace Nornetix.Core.Presentation.QBank
{
	public class QuestionListingViewModel : ViewModel, IHasInitializer<QuestionListingViewModel.Params>, IScreen, ITitleProvider
	{
		public class Params
		{
			public string Title { get; set; }
			public Data.ResourceLink Source { get; set; }
		}

		public string Title { get; private set; }


		public InfiniteCollectionEx<QuestionListItem> Questions { get; }

		private readonly IApiService api;
		private readonly INavigationService navigation;
		private readonly ISelfMasteryService mastery;
		private readonly IContentService content;
		private readonly CompositeDisposable subscriptions;
		private string url;

		public QuestionListingViewModel
		(
			IApiService api,
			INavigationService navigation,
			ISelfMasteryService mastery,
			IContentService content
		)
		{
			this.api = api;
			this.navigation = navigation;
			this.mastery = mastery;
			this.content = content;

			subscriptions = new CompositeDisposable();
			// Each page is fetched through LoadQuestions.
			Questions = InfiniteCollection.PagedEx<QuestionListItem>(LoadQuestions, 100);
		}

		public void Initialize(Params parameters)
		{
			// A missing Source leaves url null, so the list loads no questions.
			url = parameters.Source?.Href.ToString();
			Title = parameters.Title;
		}

		public void Initialize(object parameters)
		{
			// An argument that is not a Params throws InvalidCastException.
			Initialize((Params) parameters);
		}


		public void ShowQuestion(QuestionListItem question)
		{
			navigation.ShowQuestion(question.GetObjectLink());
		}


		protected override void OnStartup()
		{
			// Only question updates are kept, and they are moved to the UI scheduler before rows
			// are touched.
			var progressSubscription = mastery.Watch()
				.Where(x => x.ItemType == ItemType.Question)
				.ObserveOn(Schedulers.UI)
				.Subscribe(SyncQuestionProgress);

			var taggedSubscription = content.WatchTags()
				.Where(x => x.ItemType == ItemType.Question)
				.ObserveOn(Schedulers.UI)
				.Subscribe(SyncQuestionTag);

			subscriptions.Add(progressSubscription);
			subscriptions.Add(taggedSubscription);
		}

		protected override void OnStart()
		{
			Questions.TriggerLoadingIfNeeded();
		}

		protected override void OnDestroy()
		{
			subscriptions.Dispose();
		}


		private async Task<TakeResult<QuestionListItem>> LoadQuestions(TakeOptions options, CancellationToken ct)
		{
			if (url == null) return TakeResult.Empty<QuestionListItem>();

			// Each raw item in the page is turned into a row by BuildItem.
			var result = await api.Questions.List(url, options, ct).ConfigureAwait(false);
			return result.ConvertTakeResult(BuildItem);
		}

		private QuestionListItem BuildItem(Data.Qbank.QuestionListItem data)
		{
			// The string id feeds the tag callback and the parsed int feeds the progress save; a
			// non-numeric Id makes int.Parse throw FormatException, failing the whole page.
			var qid = data.Id;
			var id = int.Parse(data.Id);
			// The last repetition date is shifted to local time and formatted as MM/dd/yyyy; a
			// null date stays null.
			var item = new QuestionListItem
			{
				Id = data.Id,
				Code = data.Code,
				Specialty = data.Specialty,
				Topic = data.Topic,
				Complexity = data.Complexity,
				Importance = data.Importance,
				Progress = new SelfProgressModel(
					new StandardProgressValueIterator(),
					syncCallback: (v, c) => SetQuestionProgress(id, v, c)
				),
				IsTagged = new RemoteProperty<bool>(
					syncCallback: (v, c) => TagQuestion(qid, v, c)
				),
				LastRepetitionDate = data.LastRepetitionDate?.ToLocalTime().ToString("MM/dd/yyyy"),
				ResponseSummary = data.ResponseSummary,
			};

			item.Progress.SetValue(data.Progress);
			item.IsTagged.SetValue(data.IsTagged);
			return item;
		}


		private Task SetQuestionProgress(int qid, int value, CancellationToken ct)
		{
			return mastery.Save(qid, ItemType.Question, value, ct);
		}

		private Task TagQuestion(string id, bool isTagged, CancellationToken ct)
		{
			return content.SetTag(ItemType.Question, id, isTagged, ct);
		}


		/// <summary>
		/// ItemId is turned into a string to compare with row Ids; a question not among the loaded
		/// rows is ignored.
		/// </summary>
		private void SyncQuestionProgress(ItemProgress data)
		{
			var id = data.ItemId.ToString();
			var item = Questions.Items.FirstOrDefault(q => q.Id == id);
			item?.Progress.SetValue(data.Progress);
		}

		/// <summary>
		/// Only the first row with a matching Id is updated, and unloaded questions are skipped.
		/// </summary>
		private void SyncQuestionTag(ItemTag data)
		{
			var id = data.ItemId;
			var item = Questions.Items.FirstOrDefault(q => q.Id == id);
			item?.IsTagged.SetValue(data.IsTagged);
		}

        public Screen GetScreenInfo()
        {
            return new Screen() { Name = Infrastructure.Resources.Analytics.QuestionsList };
        }
    }
}
