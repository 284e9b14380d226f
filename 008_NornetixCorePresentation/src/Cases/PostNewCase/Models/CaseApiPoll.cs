/*
 * Holds one poll's data and writes it to the case API under the current tenant. Save posts when
 * the poll has no Id and puts otherwise, and replaces the local value with the server reply either
 * way. After the first successful Save the Id is set, so later saves become updates. Save, Delete
 * and Fetch read the case id at invoke time. Save and Delete refuse a null case id, Delete works
 * only for imported polls, and Submit is not supported.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    /// <summary>
    /// When PostCase called poll is being created and saved with all associated objects.
    /// This class provide way to call this code when case was already saved. Normally concrete poll will be linked from there.
    /// </summary>
    public class CaseApiPoll : IApiPoll
    {
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private bool isSaved = false;

        /// <summary>
        /// Never assigned in this class; Delete sends it only when the poll has no id.
        /// </summary>
        private int pollId = 0;
        /// <summary>
        /// The logger is resolved from ObjectFactory once per instance, at construction.
        /// </summary>
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        /// <summary>
        /// A new poll starts active and without an Id, so its first Save posts.
        /// </summary>
        private Poll value = new Poll() { IsActive = true };

        public CaseApiPoll(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider) {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public Data.Cases.PostNewCase.Poll Data
        {
            get => value;
            set => this.value = value;
        }

        public IAsyncMethod Save() => IAsyncMethod
            .Create(async ct =>
            {
                // Checked before any request, so no poll is sent without a case.
                if (caseId() == null)
                {
                    throw new Exception("Case draft was not created. Poll is not going to be created.");
                }

                if (value.Id == null)
                {
                    logger.DebugOnly(() => "Posting new poll " + JsonConvert.SerializeObject(value));
                    var poll = await api.Cases.PostPoll(tenantProvider.Current.Id, caseId().Value, value, ct);
                    // The reply replaces the local value, which is how the server-assigned Id is
                    // kept for the next Save.
                    value = poll;
                }
                else
                {
                    logger.DebugOnly(() => $"Putting poll {value.Id} with data {JsonConvert.SerializeObject(value)}");
                    var poll = await api.Cases.PutPoll(tenantProvider.Current.Id, caseId().Value, value, ct);
                    value = poll;
                }
            });

        public IAsyncMethod Delete()
        {
            IAsyncMethod delete = IAsyncMethod
                .Create(async ct =>
                {
                    // Polls that are not imported are rejected before the case check and before
                    // any request.
                    if (!value.IsImported)
                    {
                        throw new RalvatiaException($"Functionality is not supported.");
                    }

                    if (caseId() == null)
                    {
                        throw new RalvatiaException("Case is not attached.");
                    }

                    await api.Cases.DeletePoll(tenantProvider.Current.Id, caseId().Value, value.Id ?? pollId, ct);
                });

            return delete.Log($"Deleting poll [{pollId}]{(value.IsImported ? "-[imported]" : "")}.");
        }

        /// <summary>
        /// The exception is thrown as soon as Submit is called, not when a returned method is
        /// invoked.
        /// </summary>
        public IAsyncMethod Submit() => throw new NotSupportedException("Submit poll results for poll attached to case in editing mode is not supported.");

        public IAsyncMethod Fetch() => IAsyncMethod
            .Create(async ct =>
            {
                // Needs both a non-null case id and a poll Id, otherwise Value throws. The result
                // replaces the data through the Data setter.
                var poll = await api.Cases.GetPoll(tenantProvider.Current.Id, caseId().Value, value.Id.Value, ct);
                Data = poll;
            });
    }
}
