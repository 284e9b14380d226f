/*
 * Sends one video's metadata to the case API and uploads its binary content, and PostingCaseVideo
 * delegates all its server work to it. Callers set Metadata, and Content before an upload, then
 * invoke a method and read Metadata back, because PutMetadata and PostMetadata overwrite it with
 * the server's reply. The case id is read through a delegate on every call, so it can be unset
 * when the object is built and become available once a case draft exists. The tenant id is also
 * read at call time, from the provider's current tenant.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class ApiVideo : IApiVideo
    {
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        /// <summary>
        /// Evaluated on every use rather than captured once; null means no case draft exists yet.
        /// </summary>
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private IFile fileToAttach;

        public ApiVideo(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public bool IsImage => false;

        public IFile Content { get => fileToAttach; set => fileToAttach = value; }

        public VideoMetadata Metadata { get; set; }

        /// <summary>
        /// Updates an existing record, so it needs both a case id and Metadata.Id; a missing Id
        /// throws from Nullable.Value. The server's reply then replaces Metadata.
        /// </summary>
        public IAsyncMethod PutMetadata()
        {
            return IAsyncMethod.Create(async ct =>
            {
                if (!this.caseId().HasValue)
                {
                    throw new RalvatiaException("Case draft was not created. Image record is not going to be created.");
                }

                this.logger.DebugOnly(() => $"PUT video metadata: {this.caseId().Value}/{this.Metadata.Id.Value} with payload {Newtonsoft.Json.JsonConvert.SerializeObject(this.Metadata)}");

                var result = await this.api.Cases.PutVideo(tenant: this.tenantProvider.Current.Id, caseId: this.caseId().Value, this.Metadata.Id.Value, this.Metadata, ct);
                this.Metadata = result;
            });
        }

        /// <summary>
        /// Creates the record without reading Metadata.Id. The reply replaces Metadata, so later
        /// Put, upload and Delete calls work from what the server returned.
        /// </summary>
        public IAsyncMethod PostMetadata()
        {
            return IAsyncMethod.Create(async ct =>
            {
                if (!this.caseId().HasValue)
                {
                    throw new RalvatiaException("Case draft was not created. Image record is not going to be created.");
                }

                var result = await this.api.Cases.PostVideo(tenant: this.tenantProvider.Current.Id, caseId: this.caseId().Value, this.Metadata, ct);
                this.Metadata = result;
            });
        }

        /// <summary>
        /// Unlike the other methods, this one starts work as soon as it is called. It needs a case
        /// id, Metadata.Id and Content already set; a missing id throws from Nullable.Value before
        /// any upload begins.
        /// </summary>
        public Task UploadAttachments()
        {
            return this.fileToAttach.UploadInto(new CaseVideoResourceReference(caseId: caseId().Value.ToString(), videoId: this.Metadata.Id.Value.ToString(), tenantProvider: this.tenantProvider));
        }

        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create(async ct =>
            {
                if (!this.caseId().HasValue)
                {
                    throw new RalvatiaException("Video is not attached to the case, so cannot be deleted.");
                }

                if (!this.Metadata.Id.HasValue)
                {
                    throw new RalvatiaException("Video was not saved, so cannot be deleted.");
                }

                this.logger.DebugOnly(() => $"DELETE video metadata: {this.caseId().Value}/{this.Metadata.Id.Value}");

                await this.api.Cases.DeleteVideo(tenant: this.tenantProvider.Current.Id, caseId: this.caseId().Value, this.Metadata.Id.Value, ct);
            });
        }
    }
}
