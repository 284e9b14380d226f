/*
 * Creates poll options and finds them by id, either through a supplied factory or by building each
 * one from the case, poll and option ids plus the API service.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using System;
    using System.Linq;

    using BusinessLogic;
    using Http;
    public class PostingOptionCollection : PostingItemCollection<PostingOption>
    {
        private readonly Func<PostingOption> createOption;
        private readonly Func<int?> caseId;
        private readonly Func<int> pollId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        public PostingOptionCollection(Func<int?> caseId, Func<int> pollId, IApiService api, ITenantProvider tenantProvider)
            : base(null, null)
        {
            this.caseId = caseId;
            this.pollId = pollId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public PostingOptionCollection(Func<PostingOption> createOption)
            : base(null, null)
        {
            this.createOption = createOption;
        }

        public PostingOption New(int optionId)
        {
            // With a factory, optionId is ignored and the factory alone decides the option.
            if (this.createOption != null)
            {
                return this.New(() =>
                {
                    return this.createOption();
                });
            }
            return this.New(() =>
            {
                // The poll id is read now, while caseId stays a function that each option reads
                // later.
                return new(this.caseId, this.pollId(), optionId, this.api, tenantProvider);
            });
        }

        /// <summary>
        /// Returns null when no option matches; an option with no loaded data throws inside
        /// IdentifiedBy.
        /// </summary>
        public PostingOption Option(int optionId) => this.FirstOrDefault(x => x.IdentifiedBy(optionId));
    }
}
