/*
 * Tracks which case series is linked to the current case and publishes every change through a
 * BehaviorSubject. Set returns a logged, deferred async method. It asks the API to link the
 * series, then polls the link status every 5 seconds for up to 5 minutes, throwing on NotFound or
 * Error. Once the status is Done it refetches the polls through FailSafe, stores the link and
 * emits. Reset and ReadDataFrom change the stored link without any server call and emit as well.
 * ToString gives the linked title, or "Undefined" when nothing is attached.
 */
using System.Reactive.Subjects;
using data = Nornetix.Core.Data;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Resources;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class PostingCaseSeries : IAbleToReset
{
	private readonly Func<int?> caseId;
	private readonly IApiService api;
	private readonly ITenantProvider tenantProvider;
	private readonly PostingPollCollection polls;
	private data.Cases.PostNewCase.CaseSeriesLink data;
	/// <summary>
	/// Seeded with this instance, so a new subscriber receives the current state at once.
	/// </summary>
	private readonly BehaviorSubject<PostingCaseSeries> changed;

	public PostingCaseSeries(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider, PostingPollCollection polls)
	{
		this.caseId = caseId;
		this.api = api;
		this.tenantProvider = tenantProvider;
		this.polls = polls;
		changed = new(this);
	}

	public IAsyncMethod Set(data.Cases.PostNewCase.CaseSeriesLink caseSeriesLink)
	{
		return IAsyncMethod.Create(async ct =>
		{
			var importCaseSeriesTask =
				await api.Cases.LinkToCaseSeriesAsync(tenantProvider.Current.Id, caseId().Value, caseSeriesLink.Id, ct);
			var fetchStatusOnLinkCaseSeriesTask = new WaitForCompleteMethod(async () =>
			{
				var task = await api.Cases.CheckCaseSeriesLinkStatus(tenantProvider.Current.Id,
					caseId().Value,
					caseSeriesLink.Id,
					importCaseSeriesTask.Id,
					ct);
				switch (task.Status)
				{
					case ImportStatus.NotFound:
						throw new RalvatiaException(
							$"Cannot link case series {caseSeriesLink.Id} to case {caseId().Value}. Task with id {task.Id} disappeared from server.");
					case ImportStatus.Error:
						throw new RalvatiaException($"Cannot link case series {caseSeriesLink.Id} to case {caseId().Value}. {task.Comments}");
				}

				// Any status other than Done, NotFound or Error yields false, which means the link
				// is still in progress.
				return task.Status == ImportStatus.Done;
			})
			{
				Timeout = TimeSpanExtensions.Minutes(5),
				DelayTime = TimeSpanExtensions.Seconds(5)
			};
			await fetchStatusOnLinkCaseSeriesTask.InvokeAsync(ct);
			// The polls are refetched only after the link reports Done.
			await polls.Fetch()
				.FailSafe()
				.InvokeAsync(ct);
			// The link is stored only after every step above has succeeded, so a failed or
			// timed-out link keeps the previous value and emits nothing.
			this.data = caseSeriesLink;
			changed.OnNext(this);
		}).Log($"Try to assign case series [{caseSeriesLink.Id}] to case {caseId()}");
	}

	public IObservable<PostingCaseSeries> Changed => changed;

	public bool IsAttached => data != null;

	public void Reset()
	{
		data = null;
		changed.OnNext(this);
	}

	public void ReadDataFrom(data.Cases.PostNewCase.CaseSeriesLink caseSeries)
	{
		// A null caseSeries detaches the series, so IsAttached becomes false.
		if (caseSeries == null)
		{
			data = null;
		}
		else
		{
			this.data = caseSeries;
		}

		changed.OnNext(this);
	}

	public override string ToString()
	{
		if (IsAttached == false)
		{
			return "Undefined";
		}

		return data.Title;
	}
}
