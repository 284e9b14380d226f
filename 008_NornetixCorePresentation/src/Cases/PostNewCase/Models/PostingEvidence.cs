/*
 * Represents one evidence article, identified by its PubMed id, attached to a poll option while a
 * case is being posted. Save returns a deferred async method. It emits Attached, saves through
 * IApiPostingEvidence, copies the server's reply into the shared option summary, then emits Saved
 * and marks the item as saved. Any failure emits Deleted and rethrows. WriteDataInto adds a busy
 * view model and loads the article preview only for saved items, caching the result for later
 * calls. Two items are matched by PubMed id.
 */
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using data = Nornetix.Core.Data;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class PostingEvidence : INotifySave<PostingEvidence>, INotifyAttach<PostingEvidence>, INotifyDelete<PostingEvidence>
{
	private readonly int pubmedId;
	private readonly PostingOptionSummary summary;
	private readonly Subject<PostingEvidence> saved = new();
	private readonly Subject<PostingEvidence> attached = new();
	private readonly Subject<PostingEvidence> deleted = new();
	private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
	/// <summary>
	/// Starts as an empty record and is replaced by whatever apiData returns after a successful
	/// save.
	/// </summary>
	private data.Cases.PostNewCase.Evidence postedEvidenceReference = new();
	private EvidenceItem evidence;
	private readonly IApiPostingEvidence apiData;
	/// <summary>
	/// Set by a successful Save or by MarkSaved when the item is read from server data; it decides
	/// whether WriteDataInto fetches a preview.
	/// </summary>
	private bool alreadySaved;

	public PostingEvidence(
		Func<int?> caseId,
		int pollId,
		int optionId,
		int pubmedId,
		bool isFor,
		IApiService api,
		ITenantProvider tenantProvider,
		PostingOptionSummary summary
	)
	{
		this.pubmedId = pubmedId;
		this.summary = summary;
		this.apiData = new ApiPostingEvidence(caseId, pollId, optionId, pubmedId, isFor, api, tenantProvider);
	}

	public PostingEvidence(IApiPostingEvidence apiData, int pubmedId, PostingOptionSummary summary)
	{
		this.pubmedId = pubmedId;
		this.summary = summary;
		this.apiData = apiData;
	}

	public IObservable<PostingEvidence> Saved => saved;

	public IObservable<PostingEvidence> Attached => attached;

	public IObservable<PostingEvidence> Deleted => deleted;

	public IAsyncMethod Save()
	{
		return IAsyncMethod.Create(async ct =>
		{
			// Attached fires before the request, so listeners see the item while it is pending;
			// Deleted withdraws it if the save fails.
			attached.OnNext(this);
			try
			{
				apiData.Data = postedEvidenceReference;
				await apiData.Save()
					.InvokeAsync(ct);
				postedEvidenceReference = apiData.Data;
				// The summary is shared with the other evidence of the same option, so each save
				// updates it.
				summary.ReadDataFrom(postedEvidenceReference);
				this.saved.OnNext(this);
				MarkSaved();
			}
			catch
			{
				deleted.OnNext(this);
				throw;
			}
		});
	}

	public void MarkSaved()
	{
		alreadySaved = true;
	}

	public void WriteDataInto(EditableCollection<IEvidenceViewModel> evidences, Func<PostingEvidence, IEvidenceViewModel> create)
	{
		var item = create(this);
		// The view model stays busy until a later WriteDataInto(item) call calls Free or ShowError
		// on it.
		item.Busy();
		evidences.Add(item);
		if (alreadySaved)
		{
			WriteDataInto(item);
		}
	}

	/// <summary>
	/// Runs as async void, so callers cannot await it; the view model reports the outcome through
	/// Free or ShowError.
	/// </summary>
	public async void WriteDataInto(IEvidenceViewModel item)
	{
		// Cached evidence is reused, so the API is called at most once per successful fetch.
		if (evidence != null)
		{
			item.Item = evidence;
			item.Free();
			return;
		}

		IAsyncMethod<EvidenceItem> fetchEvidence;
		try
		{
			// As captures the method in fetchEvidence, so its Result can be read after the await.
			await apiData.FetchEvidence()
				.As<IAsyncMethod<EvidenceItem>>(out fetchEvidence)
				.Log(() => "Fetching evidence")
				.InvokeAsync();
		}
		catch (Exception ex)
		{
			logger.Debug($"Fetching evidence with PubmedId [{pubmedId}] failed: {ex.Message}");
			item.ShowError($"No preview for article. PMID: {pubmedId}");
			return;
		}
		evidence = fetchEvidence.Result;
		// A null result is not cached, so the next call tries the fetch again.
		if (evidence == null)
		{
			logger.Debug($"Cannot find evidence with PubmedId [{pubmedId}]");
			item.ShowError($"No preview for article. PMID: {pubmedId}");
			return;
		}

		logger.Debug("Item " + evidence.TopicTitle + " is added to evidences.");
		item.Item = evidence;
		item.Free();
	}

	public bool RelatesTo(PostingEvidence data)
	{
		return pubmedId == data.pubmedId;
	}
}
