/*
 * Holds one image of a case draft and keeps its metadata record on the case API in step with local
 * edits, then uploads the picked file in the background. Form view models push edits in through
 * ReadDataFrom and read them back through the WriteDataInto methods; Save creates or updates the
 * record and Delete removes it. Progress reaches the UI through subjects: Uploading, Uploaded,
 * Changed, SavedAsDraft and Deleted.
 */
using System.Diagnostics;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class PostingCaseImage : INotifyDelete<PostingCaseImage>, INotifySave<PostingCaseImage>, IAttachment, IPassByReference
    {
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private readonly Subject<IAttachment> uploading = new();
        private readonly Subject<IAttachment> uploaded = new();
        private readonly Subject<IAttachment> changed = new();
        private readonly Subject<PostingCaseImage> deleted = new();
        private readonly Subject<PostingCaseImage> savedAsDraft = new();

        /// <summary>
        /// The file the user picked that has not been sent yet. After a successful upload it is
        /// reset to IFile.Empty, so later saves keep the stored file name and skip the upload.
        /// </summary>
        private IFile fileToAttach;
        private ImageMetadata value = new();
        /// <summary>
        /// True when no upload is pending for the current record. WriteUriInto shows the image URI
        /// only while this holds.
        /// </summary>
        private bool attachmentUploaded;

        public PostingCaseImage(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public bool IsImage => true;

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

        public IObservable<PostingCaseImage> Deleted
        {
            get => this.deleted;
        }

        public IObservable<PostingCaseImage> SavedAsDraft
        {
            get => this.savedAsDraft;
        }

        /// <summary>
        /// The same stream as SavedAsDraft, so it fires only when a new record is created, not on
        /// updates.
        /// </summary>
        public IObservable<PostingCaseImage> Saved { get => this.SavedAsDraft; }

        public ImageMetadata Data => this.value;

        public void AttachBinaries(IFile file)
        {
            this.fileToAttach = file;
        }

        /// <summary>
        /// The returned method finishes once the record is stored and the upload has only started;
        /// Uploaded marks the end of the transfer. Example: the first Save with a file has no Id,
        /// so it POSTs under a fresh GUID file name and fires SavedAsDraft, Changed and Uploading,
        /// then later Uploaded. A second Save with no new file PUTs with the stored Id and name and
        /// is marked uploaded at once.
        /// </summary>
        public IAsyncMethod Save()
        {
            return IAsyncMethod.Create(async ct =>
            {
                if (!this.caseId().HasValue)
                {
                    throw new RalvatiaException("Case draft was not created. Image record is not going to be created.");
                }

                // Set to false up front while a file is waiting, so the old preview URI stays
                // hidden until the new file lands.
                this.attachmentUploaded = this.fileToAttach.IsNullOrEmpty();

                // A new file gets a new random name so the record points at the fresh upload;
                // without a new file the stored name is kept.
                var imageMetadata = this.value with
                {
                    FileName = this.fileToAttach.IsNullOrEmpty() ? this.value.FileName : Guid.NewGuid().ToString(),
                };

                async Task<ImageMetadata> upsert()
                {
                    if (imageMetadata.Id.HasValue)
                    {
                        this.logger.DebugOnly(() => $"PUT image metadata: {this.caseId().Value}/{imageMetadata.Id.Value} with payload {Newtonsoft.Json.JsonConvert.SerializeObject(imageMetadata)}");
                        return await this.api.Cases.PutImage(tenant: this.tenantProvider.Current.Id, caseId: this.caseId().Value, imageMetadata.Id.Value, imageMetadata, ct);
                    }

                    var savedImageMetadata = await this.api.Cases.PostImage(tenant: this.tenantProvider.Current.Id, caseId: this.caseId().Value, imageMetadata, ct);
                    // Fires before this.value is replaced, so subscribers still see the record
                    // without its new Id.
                    this.savedAsDraft.OnNext(this);
                    return savedImageMetadata;
                }

                var result = await upsert();

                this.value = result;
                this.changed.OnNext(this);

                if (this.fileToAttach.IsNullOrEmpty())
                {
                    this.logger.Warning("Image binaries is not attached. Image record is not going to be created.");
                    this.attachmentUploaded = true;
                    return;
                }

                this.uploading.OnNext(this);
                // Uses the Id from the server reply, so on a first save the upload targets the
                // record just created.
                var uploadingTask = new FileLogger(this.fileToAttach).UploadInto(new CaseImageResourceReference(caseId: caseId().Value.ToString(), imageId: result.Id.ToString(), tenantProvider: this.tenantProvider));
                // Not awaited. Save returns without waiting for the transfer, and both success and
                // failure are reported only through Uploaded.
                Task.Run(async () =>
                {
                    try
                    {
                        await uploadingTask;
                        this.fileToAttach = IFile.Empty;
                        this.attachmentUploaded = true;
                        this.uploaded.OnNext(this);
                    }
                    catch (Exception ex)
                    {
                        // A failed upload still ends the busy state; the file stays attached and
                        // unmarked as uploaded, so no preview shows and the next Save sends it again.
                        this.logger.Debug($"Image upload failed: {ex}");
                        this.uploaded.OnNext(this);
                    }
                });
            });
        }

        /// <summary>
        /// Needs a case id and a saved Id. Deleted fires only after the API call returns without
        /// error, so a failed call leaves the item in place for subscribers.
        /// </summary>
        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create(async ct =>
            {
                if (!this.caseId().HasValue)
                {
                    throw new RalvatiaException("Image is not attached to the case.");
                }

                if (!this.value.Id.HasValue)
                {
                    throw new RalvatiaException("Image was not saved, so cannot be deleted.");
                }

                this.logger.DebugOnly(() => $"DELETE image metadata: {this.caseId().Value}/{this.value.Id.Value}");
                await this.api.Cases.DeleteImage(tenant: this.tenantProvider.Current.Id, caseId: this.caseId().Value, this.value.Id.Value, ct);

                this.deleted.OnNext(this);
            });
        }

        /// <summary>
        /// Copies the form values into a new record with a with-expression, keeping Id, file name
        /// and image URI. Nothing reaches the server until Save.
        /// </summary>
        public void ReadDataFrom(ImageMetadataFormViewModel viewModel)
        {
            this.value = this.value with
            {
                ImageType = viewModel.ImageType.CurrentValue,
                OperationType = viewModel.OperationType.CurrentValue.Key,
                Description = viewModel.ContentDescription.CurrentValue,
                Comments = viewModel.Comments.CurrentValue,
                ImageDateTime = viewModel.ImageDate.CurrentValue,
            };
        }

        public void WriteDataInto(ImageMetadataFormViewModel viewModel)
        {
            viewModel.Comments.Init(this.value.Comments);
            viewModel.ContentDescription.Init(this.value.Description);
            viewModel.ImageDate.Init(this.value.ImageDateTime);
            viewModel.ImageType.Init(value.ImageType);
            // The form holds data-source entries rather than bare keys, so this picks the entry
            // whose Key matches the stored operation type.
            viewModel.OperationType.Init(viewModel.OperationType.DataSource.FirstOrUndefined(x => x.Key.Equals(this.value.OperationType)));
        }

        public void WriteDataInto(UploadedItemViewModel item)
        {
            this.logger.Debug($"Updating data of {item.GetType().Name}");
            this.WriteUriInto(item.ContentUri);
            this.WriteMetadataInto(item);
        }

        public void WriteUriInto(ReplaySubject<Uri> item)
        {
            // Pushes nothing while a file is pending or when the server gave no URI, so the
            // subject keeps replaying whatever it last held.
            if (this.value.ImageUri != null && this.attachmentUploaded)
            {
                this.logger.Debug($"Content uri is set to {this.value.ImageUri}");
                item.OnNext(this.value.ImageUri);
            }
        }

        public void WriteMetadataInto(UploadedItemViewModel item)
        {
            // The title is the short date in the current culture, then ': ', then the localized
            // image type. With no date it is just the type.
            item.Title.OnNext((this.value.ImageDateTime.HasValue ? this.value.ImageDateTime.Value.ToShortDateString() + ": " : string.Empty) + this.value.ImageType.ToLocalizableString());
            item.Description.OnNext(this.value.Description);
            item.Set(this.value.OperationType);
        }

        public void WriteDataInto(EditImageViewModel item)
        {
            this.WriteUriInto(item.ContentUri);
            this.WriteDataInto(item.Metadata);
        }

        public bool RelatesTo(PostingCaseImage image)
        {
            // Matches by server Id when both images have one, otherwise by reference, so two
            // distinct unsaved images never match.
            return this.RelatesTo(image, x => x.value.Id);
        }

        /// <summary>
        /// Loads a record that already exists on the server, so its URI is treated as ready. Any
        /// attached file is left as it was.
        /// </summary>
        public void ReadDataFrom(ImageMetadata image)
        {
            this.value = image;
            this.attachmentUploaded = true;
        }
    }
}
