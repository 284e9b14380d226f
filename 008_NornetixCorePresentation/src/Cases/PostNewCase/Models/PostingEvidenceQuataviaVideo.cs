/*
 * Attaches an existing video, identified by its id, as evidence for or against a poll option. Save
 * returns a logged async method. It emits Attached, posts a Video that carries only Id and
 * IsAgainst, stores the server's reply, emits Saved and marks the item as saved. On failure it
 * emits Deleted and wraps the error in RalvatiaException. WriteDataInto adds a busy view model and
 * fills it from the stored Video only once the item is saved. ReadDataFrom lets a caller load an
 * existing record directly.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Exceptions;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class PostingEvidenceQuataviaVideo : INotifySave<IAttacheableVideo>, INotifyAttach<IAttacheableVideo>,
	INotifyDelete<IAttacheableVideo>, IAttacheableVideo
{
	private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
	/// <summary>
	/// Starts as an empty Video rather than null, so WriteDataInto(item) and ToString work on it
	/// before any save.
	/// </summary>
	private Video data = new();
	private readonly Subject<IAttacheableVideo> saved = new();
	private readonly Subject<IAttacheableVideo> attached = new();
	private readonly Subject<IAttacheableVideo> deleted = new();
	private readonly Func<int?> caseId;
	private readonly int pollId;
	private readonly int optionId;
	private readonly int id;
	private readonly bool isFor;
	private readonly IApiService api;
	private readonly ITenantProvider tenantProvider;
	private bool alreadySaved;

	public PostingEvidenceQuataviaVideo(Func<int?> caseId,
		int pollId,
		int optionId,
		int id,
		bool isFor,
		IApiService api,
		ITenantProvider tenantProvider)
	{
		this.caseId = caseId;
		this.pollId = pollId;
		this.optionId = optionId;
		this.id = id;
		this.isFor = isFor;
		this.api = api;
		this.tenantProvider = tenantProvider;
	}

	public IObservable<IAttacheableVideo> Saved => saved;

	public IObservable<IAttacheableVideo> Attached => attached;

	public IObservable<IAttacheableVideo> Deleted => deleted;

	public IAsyncMethod Save()
	{
		var method = IAsyncMethod.Create(async ct =>
		{
			attached.OnNext(this);
			try
			{
				var result = await api.Cases.PostVideoEvidence(tenantProvider.Current.Id,
					caseId().GetValueOrDefault(),
					pollId,
					optionId,
					new Video
					{
						IsAgainst = !isFor,
						Id = id
					},
					ct);
				// The stored record is the server's reply, not the request object built above.
				data = result;
				this.saved.OnNext(this);
				MarkSaved();
			}
			catch (Exception e)
			{
				deleted.OnNext(this);
				throw new RalvatiaException(
					$"Cannot add evidence video to {caseId().GetValueOrDefault()}-{pollId}-{optionId}", e);
			}
		});
		// The log text is built when Save is called, so it shows the case id as it is at that
		// moment.
		return method.Log(
			$"Posting evidence video {id}-{(isFor ? "for" : "against")} to {caseId().GetValueOrDefault()}-{pollId}-{optionId}.");
	}

	public void MarkSaved()
	{
		alreadySaved = true;
	}
	
	public bool RelatesTo(IAttacheableVideo data)
	{
		// Returns false for any other IAttacheableVideo type, even one with the same id.
		return data is PostingEvidenceQuataviaVideo item
		       && id == item.id;
	}

	public void WriteDataInto(EditableCollection<AttacheableVideoViewModel> evidences,
		Func<IAttacheableVideo, AttacheableVideoViewModel> create)
	{
		var model = create(this);
		model.Busy();
		evidences.Add(model);
		// An unsaved video leaves its view model busy.
		if (alreadySaved == false)
		{
			return;
		}

		WriteDataInto(model);
	}

	public void WriteDataInto(AttacheableVideoViewModel item)
	{
		if (data != null)
		{
			item.Item = data.Content;
			item.Free();
		}
		else
		{
			logger.Debug($"Cannot find evidence video with Id [{id}]");
		}
	}

	public void ReadDataFrom(Video videoEvidence)
	{
		data = videoEvidence;
	}

	public override string ToString()
	{
		// Gives -1 when data is null, for example after ReadDataFrom(null).
		return (data?.Id ?? -1).ToString();
	}
}
