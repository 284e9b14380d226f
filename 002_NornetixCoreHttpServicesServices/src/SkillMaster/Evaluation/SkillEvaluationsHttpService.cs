/*
 * Wraps the tenant's skillevaluations endpoints: fetching one evaluation or the incoming list,
 * grading, declining, creating and loading options. Each method fills the {id} path segment, a
 * query parameter or a body, then sends the request through the inherited
 * ExecuteRequestToProtectedUrl. Get, Grade, GetIncomingEvaluations and GetOptions return its Data.
 * Decline and Create return only a task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.HttpServices.Services;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using System.Net.Http;

namespace Nornetix.Core.HttpServices.Services.SkillMaster.Evaluation
{
  public class SkillEvaluationsHttpService : BaseHttpService, ISkillEvaluationsHttpService
  {
    public SkillEvaluationsHttpService(IClient client) : base(client)
    {
    }

    public async Task<BusinessLogic.SkillMaster.Evaluation.SkillEvaluation> Get(Tenant tenant, string id, CancellationToken ct)
    {
      var request = new RestRequest(tenant.Url("/api/skillevaluations/{id}"), HttpMethod.Get)
                        .AddUrlSegment("id", id);

      return (await ExecuteRequestToProtectedUrl<BusinessLogic.SkillMaster.Evaluation.SkillEvaluation>(request, ct)).Data;

    }

    /// <summary>
    /// Sends a PUT whose body is an anonymous object, so the serialized field names are exactly
    /// Grade and Comment. It returns the evaluation that the server sends back.
    /// </summary>
    public async Task<BusinessLogic.SkillMaster.Evaluation.SkillEvaluation> Grade(Tenant tenant, string id, int grade, string comment, CancellationToken ct)
    {
      var request = new RestRequest(tenant.Url("/api/skillevaluations/{id}/grade"), HttpMethod.Put)
                        .AddUrlSegment("id", id)
                        .AddBody(new
                        {
                          Grade = grade,
                          Comment = comment,
                        });

      return (await ExecuteRequestToProtectedUrl<BusinessLogic.SkillMaster.Evaluation.SkillEvaluation>(request, ct)).Data;
    }

    public async Task<IList<BusinessLogic.SkillMaster.Evaluation.SkillEvaluation>> GetIncomingEvaluations(Tenant tenant, CancellationToken ct)
    {
      var request = new RestRequest(tenant.Url("/api/skillevaluations/incoming"));

      return (await ExecuteRequestToProtectedUrl<IList<BusinessLogic.SkillMaster.Evaluation.SkillEvaluation>>(request, ct)).Data;
    }

    /// <summary>
    /// This method is not async. It returns the base call's Task directly, so the caller awaits the
    /// DELETE itself.
    /// </summary>
    public Task Decline(Tenant tenant, string id)
    {
      var request = new RestRequest(tenant.Url("/api/skillevaluations/{id}"), HttpMethod.Delete)
                        .AddUrlSegment("id", id);

      return ExecuteRequestToProtectedUrl(request);
    }

    public async Task<SkillEvaluationOptions> GetOptions(Tenant tenant, string groupId, CancellationToken ct)
    {
      // Typed as IRestRequest because AddParameter returns that interface and its result is
      // assigned back to request below.
      IRestRequest request = new RestRequest(tenant.Url("/api/skillevaluations/options"));
      // The group parameter is added only for a non-empty groupId; otherwise the request carries
      // no group value.
      if (!string.IsNullOrEmpty(groupId))
      {
        request = request.AddParameter("group", groupId);
      }
      return (await ExecuteRequestToProtectedUrl<SkillEvaluationOptions>(request, ct)).Data;
    }

    public Task Create(Tenant tenant, SkillEvaluationEnterRequest requestInfo, CancellationToken ct)
    {
      // requestInfo is serialized as JSON into the POST body, and no result is read back.
      var request = new RestRequest(tenant.Url("/api/skillevaluations"), HttpMethod.Post)
                          .AddJsonBody(requestInfo);
      return (ExecuteRequestToProtectedUrl(request, ct));
    }
  }
}
