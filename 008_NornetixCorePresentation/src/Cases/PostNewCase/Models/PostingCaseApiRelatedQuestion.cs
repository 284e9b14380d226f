/*
 * Links one related question to a poll of a case. Save reads the case and poll ids when it runs
 * and throws a RalvatiaException if either is missing. Otherwise it calls LinkWith with the
 * current tenant and the held data, which the Data setter replaces as a whole.
 */
using GalaSoft.MvvmLight;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class PostingCaseApiRelatedQuestion : IApiRelatedQuestion
    {
        private readonly Func<int?> caseId;
        /// <summary>
        /// The poll id is read through a delegate as well, so a poll saved after construction is
        /// seen.
        /// </summary>
        private readonly Func<int?> pollId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        private RelatedQuestion data = new RelatedQuestion();
        
        public PostingCaseApiRelatedQuestion(Func<int?> caseId, Func<int?> pollId, IApiService api, ITenantProvider tenantProvider) {
            this.caseId = caseId;
            this.pollId = pollId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public IAsyncMethod Save() => IAsyncMethod
            .Create(async ct => 
            {
                // The case is checked before the poll, so a missing case reports that first.
                if (caseId() == null)
                {
                    throw new RalvatiaException("Cannot add related question. Case was not created.");
                }

                if (pollId() == null)
                {
                    throw new RalvatiaException("Cannot add related question. Poll was not created.");
                }

                await api.Cases.LinkWith(tenantProvider.Current.Id, caseId().Value, pollId().Value, data, ct);
            });

        public RelatedQuestion Data
        {
            get => data;
            set => data = value;
        }
    }
}
