/*
 * Creates a new evidence video record for a poll option from a local file plus a title and
 * description, then uploads the file's bytes. Save returns a logged async method. It emits
 * Attached and rejects a missing case id. It then posts an UploadableVideo whose IsAgainst comes
 * from the confrontation, stores the returned record, checks that a file is present and starts the
 * upload. The upload target is named by the case, poll, option and new video id. Errors raised
 * before the upload starts emit Deleted and surface as RalvatiaException. Items relate by file
 * reference.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.AsyncHelpers;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Exceptions;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using real_files = Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class PostingEvidenceUploadableVideo : INotifySave<IAttacheableVideo>, INotifyAttach<IAttacheableVideo>,
	INotifyDelete<IAttacheableVideo>, IAttacheableVideo
{
	private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
	/// <summary>
	/// Replaced by the server's record in Save, and that record's Id names the upload target.
	/// </summary>
	private Video data = new();
	private readonly Subject<IAttacheableVideo> saved = new();
	private readonly Subject<IAttacheableVideo> attached = new();
	private readonly Subject<IAttacheableVideo> deleted = new();
	private readonly Func<int?> caseId;
	private readonly int pollId;
	private readonly int optionId;
	/// <summary>
	/// Mapped to IsAgainst only when it equals Confrontation.IsAgainst.
	/// </summary>
	private readonly Confrontation confrontation;
	private readonly real_files.IFile file;
	private readonly IVideoUploadMetadata metadata;
	private readonly IApiService api;
	private readonly ITenantProvider tenantProvider;
	private bool alreadySaved;

	public PostingEvidenceUploadableVideo(
		Func<int?> caseId,
		int pollId,
		int optionId,
		real_files.IFile file,
		IVideoUploadMetadata metadata,
		Confrontation confrontation,
		IApiService api,
		ITenantProvider tenantProvider,
		PostingOptionSummary summary)
	{
		this.caseId = caseId;
		this.pollId = pollId;
		this.optionId = optionId;
		this.file = file;
		this.metadata = metadata;
		this.confrontation = confrontation;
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

			// Checked after Attached has fired, because the case id is needed both for the post
			// and for the upload path.
			if (!caseId().HasValue)
			{
				throw new RalvatiaException("Case draft was not created. Image record is not going to be created.");
			}

			try
			{
				var result = await api.Cases.PostVideoEvidence(tenantProvider.Current.Id,
					caseId().GetValueOrDefault(),
					pollId,
					optionId,
					new UploadableVideo
					{
						IsAgainst = confrontation == Confrontation.IsAgainst,
						Title = metadata.Title,
						Description = metadata.Description
					},
					ct);

				data = result;

				// A null file or IFile.Empty stops Save after the record has been created on the
				// server; the catch below then emits Deleted.
				if (file == null || file == real_files.IFile.Empty)
				{
					throw new RalvatiaException(
						"Image binaries for evidence is not attached. Image record is not going to be created.");
				}

				// Every path part is a string; for example, case 12, poll 3, option 4 and video 55
				// give "12", "3", "4" and "55".
				var uploadingTask = file.UploadInto(new real_files.CaseEvidenceVideoReference(
					caseId().Value.ToString(),
					pollId.ToString(),
					optionId.ToString(),
					data.Id.ToString(),
					tenantProvider));

				// The upload runs fire-and-forget, so Save completes before the bytes are sent.
				// Saved fires 15 seconds after the upload finishes; an upload failure raises
				// deleted instead and the item never reaches saved.
				var _ = Task.Run(async () =>
				{
					try
					{
						await uploadingTask;
						await TimeSpanExtensions.Seconds(15)
							.Delay();
					}
					catch (Exception uploadError)
					{
						logger.Debug($"Cannot upload {this}: {uploadError}");
						deleted.OnNext(this);
						return;
					}
					this.saved.OnNext(this);
					// Set on the background task, so WriteDataInto calls made before that point
					// leave the view model busy.
					alreadySaved = true;
				});
			}
			catch (Exception e)
			{
				deleted.OnNext(this);
				throw new RalvatiaException(
					$"Cannot add evidence video to {caseId().GetValueOrDefault()}-{pollId}-{optionId}", e);
			}
		});
		return method.Log(
			$"Posting {this} to {caseId().GetValueOrDefault()}-{pollId}-{optionId}.");
	}

	public bool RelatesTo(IAttacheableVideo data)
	{
		return data is PostingEvidenceUploadableVideo item
		       && item.file == file;
	}

	public void WriteDataInto(EditableCollection<AttacheableVideoViewModel> evidences,
		Func<IAttacheableVideo, AttacheableVideoViewModel> create)
	{
		var model = create(this);
		model.Busy();
		evidences.Add(model);
		// Until the background upload finishes, the model is only shown as busy.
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
			logger.Debug($"Cannot find {this}");
		}
	}

	public override string ToString()
	{
		// Used in the log and debug messages above, so changing it changes their text.
		return $"evidence youtube video {file}-{confrontation}";
	}
}
