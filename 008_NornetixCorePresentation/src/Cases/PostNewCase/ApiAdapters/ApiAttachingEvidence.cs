/*
 * Adapts evidence that is attached by PubMed id rather than posted. FetchEvidence asks the
 * evidence service to import the item for the id given at construction. Save returns a method
 * whose delegate throws NotSupportedException when it runs. Data holds an Evidence reference that
 * the caller can read or replace.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters
{
    using Evidence = Nornetix.Core.Data.Cases.PostNewCase.Evidence;

    public class ApiAttachingEvidence : IApiPostingEvidence
    {
        /// <summary>
        /// Starts as a fresh instance, so Data is not null until a caller assigns null.
        /// </summary>
        private Evidence postedEvidenceReference = new();

        private readonly int pubmedId;
        
        private readonly IEvidenceService service;

        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        
        public ApiAttachingEvidence(int pubmedId, IEvidenceService service)
        {
            this.pubmedId = pubmedId;
            this.service = service;
        }

        public Evidence Data { 
            get => postedEvidenceReference;
            set => postedEvidenceReference = value;
        }

        public IAsyncMethod Save() => 
            IAsyncMethod.Create(async _ =>
                throw new NotSupportedException(
                    "Save for attached evidence is not supported."
                ));

        public IAsyncMethod<EvidenceItem> FetchEvidence()
        {
            return IAsyncMethod.Create<EvidenceItem>(
                async ct =>
                {
                    try
                    {
                        // The cancellation token of the running method goes straight to the
                        // service, so cancelling the method also cancels the import.
                        var item = await service.ImportPost(pubmedId, ct);
                        return item;
                    }
                    catch (Exception)
                    {
                        logger.Debug($"Cannot get post by pmid {pubmedId}.");
                        // The bare throw rethrows the original exception with its stack trace. The
                        // log line only records which id failed.
                        throw;
                    }
                });
        }
    }
}
