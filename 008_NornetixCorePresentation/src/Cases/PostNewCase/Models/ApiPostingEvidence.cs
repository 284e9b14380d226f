/*
 * Posts one piece of evidence, identified by its pubmedId, for or against a poll option of a case,
 * and keeps the server's reply as its Data. Save builds an IAsyncMethod that, when invoked, sends
 * a new Evidence carrying only Pmid and IsAgainst under the current tenant. It then replaces the
 * stored reference with the returned object and wraps any failure in a RalvatiaException.
 * FetchEvidence separately imports the item by the same id through IEvidenceService.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.CrossCutting;
using Nornetix.Core.Http;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Data.Cases;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class ApiPostingEvidence : IApiPostingEvidence
    {
        /// <summary>
        /// Case id is read through a delegate each time it is needed, so a case created after
        /// construction is still seen; a null id becomes 0 through GetValueOrDefault.
        /// </summary>
        private readonly Func<int?> caseId;
        private readonly int pollId;
        private readonly int optionId;
        private readonly int pubmedId;
        private readonly bool isFor;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        /// <summary>
        /// Starts as an empty Evidence and holds it until a Save succeeds or Data is assigned.
        /// </summary>
        private Data.Cases.PostNewCase.Evidence postedEvidenceReference = new();

        public ApiPostingEvidence(Func<int?> caseId, int pollId, int optionId, int pubmedId, bool isFor, IApiService api, ITenantProvider tenantProvider) {
            this.caseId = caseId;
            this.pollId = pollId;
            this.pubmedId = pubmedId;
            this.isFor = isFor;
            this.api = api;
            this.tenantProvider = tenantProvider;
            
            this.optionId = optionId;
        }

        public Data.Cases.PostNewCase.Evidence Data {
            get => postedEvidenceReference;
            set => postedEvidenceReference = value;
        }

        public IAsyncMethod Save()
        {
            IAsyncMethod save = IAsyncMethod
                .Create(async ct =>
                {
                    try
                    {
                        // IsAgainst is the inverse of isFor, so isFor true sends IsAgainst false.
                        // A case id that is still null is sent as 0.
                        Data.Cases.PostNewCase.Evidence posted = await api.Cases.PostEvidence(
                            tenantProvider.Current.Id,
                            caseId().GetValueOrDefault(),
                            pollId,
                            optionId,
                            new Data.Cases.PostNewCase.Evidence()
                            {
                                IsAgainst = !isFor,
                                Pmid = pubmedId
                            },
                            ct);

                        postedEvidenceReference = posted;
                    }
                    catch (Exception e)
                    {
                        // Any failure, including one from the API call, is rethrown with the case,
                        // poll and option ids; the stored reference then keeps its old value.
                        throw new RalvatiaException($"Cannot add evidence to {caseId().GetValueOrDefault()}-{pollId}-{optionId}", e);
                    }
                });
            // The log text is built when Save is called, not when the method runs, so the case id
            // it shows may differ from the one sent later.
            return save.Log($"Posting evidence {pubmedId}-{(isFor ? "for" : "against")} to {caseId().GetValueOrDefault()}-{pollId}-{optionId}.");
        }

        /// <summary>
        /// Resolves IEvidenceService from ObjectFactory on every invocation and does not use or
        /// change the posted reference.
        /// </summary>
        public IAsyncMethod<EvidenceItem> FetchEvidence() => IAsyncMethod
            .Create<EvidenceItem>(async ct => await ObjectFactory
                .Instance
                .Get<IEvidenceService>()
                .ImportPost(pubmedId, ct));
    }
}
