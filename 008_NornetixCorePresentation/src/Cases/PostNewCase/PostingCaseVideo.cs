/*
 * Holds one video of a case draft, tracks its metadata locally and leaves every server call to an
 * IApiVideo. Save and Delete hand the current record to that object through its Metadata property
 * and read the reply back from the same property, so the two share that slot as state between
 * calls. Subscribers follow progress through the Uploading, Uploaded, Changed, SavedAsDraft and
 * Deleted subjects. attachmentUploaded holds back the preview URI until no file is pending.
 */
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class PostingCaseVideo : INotifySave<PostingCaseVideo>, INotifyDelete<PostingCaseVideo>, IAttachment, IPassByReference
    {
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        private readonly Subject<IAttachment> uploading = new();
        private readonly Subject<IAttachment> uploaded = new();
        private readonly Subject<IAttachment> changed = new();
        private readonly Subject<PostingCaseVideo> deleted = new();
        private readonly Subject<PostingCaseVideo> savedAsDraft = new();
        /// <summary>
        /// Does the API work. The first constructor sets it to an ApiVideo; the second accepts any
        /// IApiVideo, such as NotSupportedApiVideo.
        /// </summary>
        private readonly IApiVideo apiData;
        private IFile fileToAttach;
        private VideoMetadata value = new();
        /// <summary>
        /// True when no upload is pending. WriteUriInto and WriteDataInto(EditVideoViewModel)
        /// expose the preview only while this holds.
        /// </summary>
        private bool attachmentUploaded;

        public PostingCaseVideo(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        {
            this.apiData = new ApiVideo(caseId, api, tenantProvider);
        }

        public PostingCaseVideo(IApiVideo apiVideo)
        {
            this.apiData = apiVideo;
        }

        public bool IsImage => false;

        public IObservable<IAttachment> Uploading
        {
            get => this.uploading;
        }

        public IObservable<IAttachment> Uploaded
        {
            get => this.uploaded;
        }

        public IObservable<IAttachment> Changed
        {
            get => this.changed;
        }

        public IObservable<PostingCaseVideo> Deleted
        {
            get => this.deleted;
        }

        public IObservable<PostingCaseVideo> SavedAsDraft
        {
            get => this.savedAsDraft;
        }

        public IObservable<PostingCaseVideo> Saved { get => this.SavedAsDraft; }

        public void AttachBinaries(IFile file)
        {
            this.fileToAttach = file;
        }

        /// <summary>
        /// Has no case-id check of its own; ApiVideo's Put and Post throw when no case draft
        /// exists. The returned method ends once the metadata is saved and the upload has started.
        /// </summary>
        public IAsyncMethod Save()
        {
            return IAsyncMethod.Create(async ct =>
            {
                this.attachmentUploaded = this.fileToAttach.IsNullOrEmpty();

                var metadata = this.value with
                {
                    FileName = this.fileToAttach.IsNullOrEmpty() ? this.value.FileName : Guid.NewGuid().ToString(),
                };

                async Task<VideoMetadata> upsert()
                {
                    // Put when the record already has an Id, Post otherwise. Only the Post branch
                    // fires SavedAsDraft, and it fires before value is updated.
                    if (metadata.Id.HasValue)
                    {
                        this.apiData.Metadata = metadata;
                        await this.apiData.PutMetadata().InvokeAsync(ct);
                        // ApiVideo writes the server's reply into its Metadata, so reading it back
                        // yields the saved record.
                        return this.apiData.Metadata;
                    }

                    this.apiData.Metadata = metadata;
                    await this.apiData.PostMetadata().InvokeAsync(ct);
                    this.savedAsDraft.OnNext(this);
                    return this.apiData.Metadata;
                }

                var result = await upsert();

                this.value = result;
                this.changed.OnNext(this);

                if (this.fileToAttach.IsNullOrEmpty())
                {
                    this.logger.Debug("Video binaries is not attached. Image record is not going to be created.");
                    this.attachmentUploaded = true;
                    return;
                }

                this.uploading.OnNext(this);
                // ApiVideo builds the upload target from Metadata.Id and sends Content, so both
                // must be set before UploadAttachments starts the transfer.
                this.apiData.Metadata = result;
                this.apiData.Content = this.fileToAttach;

                var uploadingTask = this.apiData.UploadAttachments();
                Task.Run(async () =>
                {
                    try
                    {
                        await uploadingTask;
                        // The emptied file, the preview flag and Uploaded all follow at least 15
                        // seconds after the transfer finishes, and the preview stays hidden during
                        // that wait.
                        await Task.Delay(15.Seconds());
                        this.fileToAttach = IFile.Empty;
                        this.attachmentUploaded = true;
                        this.uploaded.OnNext(this);
                    }
                    catch (Exception ex)
                    {
                        // A failed upload still ends the busy state; the file stays attached and
                        // unmarked as uploaded, so no preview shows and the next Save sends it again.
                        this.logger.Debug($"Video upload failed: {ex}");
                        this.uploaded.OnNext(this);
                    }
                });
            });
        }

        /// <summary>
        /// Passes the current record to the API object, which needs a case id and a saved Id.
        /// Deleted fires only once that call returns without error.
        /// </summary>
        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create(async ct =>
            {
                this.apiData.Metadata = this.value;

                await this.apiData.Delete().InvokeAsync(ct);

                this.deleted.OnNext(this);
            });
        }

        public void WriteDataInto(UploadedItemViewModel item)
        {
            this.WriteUriInto(item.ContentUri);
            this.WriteMetadataInto(item);
        }

        public void WriteUriInto(ReplaySubject<Uri> item)
        {
            if (this.value.PreviewUri != null && this.attachmentUploaded)
            {
                this.logger.Debug($"{item.GetType().Name}: content uri is set to {this.value.PreviewUri}");
                item.OnNext(this.value.PreviewUri);
            }
        }

        public void WriteMetadataInto(UploadedItemViewModel item)
        {
            // The title reads '<short date>: <localized video type>', or just the type when the
            // video has no date.
            item.Title.OnNext((this.value.VideoDateTime.HasValue ? this.value.VideoDateTime.Value.ToShortDateString() + ": " : string.Empty) + this.value.VideoType.ToLocalizableString());
            item.Description.OnNext(this.value.Description);
            item.Set(this.value.OperationType);
        }

        /// <summary>
        /// Updates only the local record and keeps Id, file name and URIs; the server is not
        /// contacted until Save.
        /// </summary>
        public void ReadDataFrom(VideoMetadataFormViewModel videoMetadata)
        {
            this.value = this.value with
            {
                VideoType = videoMetadata.VideoType.CurrentValue,
                OperationType = videoMetadata.OperationType.CurrentValue.Key,
                Description = videoMetadata.ContentDescription.CurrentValue,
                VideoDateTime = videoMetadata.VideoDate.CurrentValue,
            };
        }

        /// <summary>
        /// The preview and video URIs are set only when no upload is pending. The metadata form
        /// fields are initialized every time, and the operation type is matched by Key in the
        /// form's data source.
        /// </summary>
        public void WriteDataInto(EditVideoViewModel item)
        {
            if (this.value.PreviewUri != null && this.attachmentUploaded)
            {
                this.logger.Debug($"{item.GetType().Name}: content uri is set to {this.value.PreviewUri}");
                item.ContentUri.OnNext(this.value.PreviewUri);
                item.VideoUri = this.value.VideoUri;
            }

            item.Metadata.ContentDescription.Init(this.value.Description);
            item.Metadata.VideoDate.Init(this.value.VideoDateTime);
            item.Metadata.VideoType.Init(this.value.VideoType);
            item.Metadata.OperationType.Init(item.Metadata.OperationType.DataSource.FirstOrUndefined(x => x.Key.Equals(this.value.OperationType)));
        }

        public bool RelatedTo(PostingCaseVideo video)
        {
            // The same record when both Ids are set and equal; otherwise only the same instance
            // matches.
            return this.RelatesTo(video, x => x.value.Id);
        }

        /// <summary>
        /// Loads a record that already exists on the server and marks its preview as ready.
        /// </summary>
        public void ReadDataFrom(VideoMetadata videoMetadata)
        {
            this.value = videoMetadata;
            this.attachmentUploaded = true;
        }
    }
}
