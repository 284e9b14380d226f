using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    /// <summary>
    /// The last step of a case draft: who posts it and how private it is. Save keeps it as a
    /// draft, Submit posts the case.
    /// </summary>
    public class PostingCaseMetadata : IAbleToReset
    {
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private CaseMetadata value = new();

        public PostingCaseMetadata(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public IAsyncMethod Save()
        {
            return IAsyncMethod.Create(async ct =>
            {
                await api.Cases.SaveFinalAsDraft(tenantProvider.Current.Id, caseId().Value, value, ct);
            }).Log($"Saving metadata of case [{caseId()}]");
        }

        public IAsyncMethod Submit()
        {
            return IAsyncMethod.Create(async ct =>
            {
                await api.Cases.Submit(tenantProvider.Current.Id, caseId().Value, value, ct);
            }).Log($"Submitting case [{caseId()}]");
        }

        public void ReadDataFrom(CaseMetadata metadata)
        {
            value = metadata;
        }

        public void ReadDataFrom(PostViewModel viewModel)
        {
            value = value with
            {
                IsAnonymous = PostViewModel.PostAuthor.Anonymous.Equals(viewModel.Author.CurrentValue),
                PrivacyLevel = viewModel.PrivacySetting.CurrentValue,
            };
        }

        /// <summary>
        /// A case posted by its author keeps the author field's default, the logged-in user.
        /// </summary>
        public void WriteDataInto(PostViewModel viewModel)
        {
            viewModel.PrivacySetting.Init(value.PrivacyLevel);
            if (value.IsAnonymous)
            {
                viewModel.Author.Init(PostViewModel.PostAuthor.Anonymous);
            }
        }

        public void Reset()
        {
            value = new();
        }
    }
}
