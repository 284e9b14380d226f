/*
 * Holds the posting models for a case's procedures and copies procedure data in both directions,
 * matching models to procedures by position.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class PostingProcedureCollection : PostingItemCollection<PostingCaseProcedure>
    {
        /// <summary>
        /// The base gets a factory for empty procedures and a relation that delegates to each
        /// procedure's own RelatesTo.
        /// </summary>
        public PostingProcedureCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
            : base(
                () => new PostingCaseProcedure(),
                (x, y) => x.RelatesTo(y)) { }

        public PostingCaseProcedure New()
        {
            return New(null);
        }

        public void ReadDataFrom(List<CaseProcedure> procedures)
        {
            // Existing models are updated in place by index, and extra procedures get new models.
            // Models beyond the list's length are kept, not removed.
            foreach (var (procedure, i) in procedures.Indexed())
            {
                var postingProcedure = this.ElementAtOrDefault(i);
                if (postingProcedure == null)
                {
                    postingProcedure = New();
                    // Data is read before Add, so the model is filled in when it joins the
                    // collection.
                    postingProcedure.ReadDataFrom(procedure);
                    Add(postingProcedure);
                }
                else
                {
                    postingProcedure.ReadDataFrom(procedure);
                }
            }
        }

        public void WriteDataInto(CasePatientInfo caseInfo)
        { 
            // A new list is assigned, so earlier entries in caseInfo.Procedures are replaced
            // rather than merged. The result has one CaseProcedure per model, in collection order.
            caseInfo.Procedures =
                this.Select(x =>
                    {
                        var procedureInfo = new CaseProcedure();
                        x.WriteDataInto(procedureInfo);
                        return procedureInfo;
                    })
                    .ToList();            
        }
    }
}
