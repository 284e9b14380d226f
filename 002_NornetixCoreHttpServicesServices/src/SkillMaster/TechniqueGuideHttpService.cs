/*
 * Fetches technique guide articles and map structures for a tenant, and marks articles as read.
 * Article ids are URI-escaped into the path, while group, section and specialty choices travel as
 * query parameters. The milestone and all-procedures maps return Pass.TechniqueGuideMap through
 * the Pass alias, while GetMap returns the TechniqueGuideMap from the SkillMaster namespace. Every
 * call goes through the inherited ExecuteRequestToProtectedUrl and returns its Data.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.CrossCutting.Extensions;
using RestSharp.Portable;
using Pass = Nornetix.Core.BusinessLogic.SkillMaster.Pass;

namespace Nornetix.Core.HttpServices.Services.SkillMaster
{
  public class TechniqueGuideHttpService : BaseHttpService, ITechniqueGuideHttpService
  {
      public TechniqueGuideHttpService(IClient client) : base(client)
      {
      }

      public async Task<TechniqueGuide> GetArticle(Tenant tenant, string id, CancellationToken ct)
      {
          // Uri.EscapeUriString escapes characters such as spaces, so an id of "a b" becomes a%20b
          // in the path.
          var request = new RestRequest(tenant.Url($"api/techniqueguides/{Uri.EscapeUriString(id)}"), HttpMethod.Get);

          return (await ExecuteRequestToProtectedUrl<TechniqueGuide>(request, ct)).Data;
      }

      public async Task<TechniqueGuide> GetArticle(Tenant tenant, string id, int groupId, CancellationToken ct)
      {
          var request = new RestRequest(tenant.Url($"api/techniqueguides/{Uri.EscapeUriString(id)}"), HttpMethod.Get);

          // Same article request as the overload above, with groupId added as a query parameter.
          request.AddQueryParameter("groupId", groupId);

          return (await ExecuteRequestToProtectedUrl<TechniqueGuide>(request, ct)).Data;
      }

      public async Task<TakeResult<TechniqueGuideBrief>> GetRelatedTechniqueGuides(Tenant tenant, TakeOptions options, string id, ItemType type, CancellationToken ct)
      {
          // Unlike GetArticle, id is inserted as given here. It follows the text form of type, so
          // the two form the last path segments.
          var request = new RestRequest(tenant.Url($"api/techniqueguides/{type}/{id}"), HttpMethod.Get);

          request.AddTakeOptions(options);

          TakeResult<TechniqueGuideBrief> result = (await ExecuteRequestToProtectedUrl<TakeResult<TechniqueGuideBrief>>(request, ct)).Data;

          if (result == null)
              return null;

          // A new TakeResult is built with Items materialized by ToList. NextHint is carried over
          // along with Total, Skip and Take.
          return new TakeResult<TechniqueGuideBrief>
          {
              Total = result.Total,
              Skip = result.Skip,
              Take = result.Take,
              Items = result.Items.ToList(),
              NextHint = result.NextHint
          };
      }

      public async Task<TechniqueGuideMap> GetMap(Tenant tenant, CancellationToken ct)
      {
          var request = new RestRequest(tenant.Url("api/technique/map"), HttpMethod.Get);

          // hideApproaches is always sent, with the value false.
          request.AddQueryParameter("hideApproaches", false);

          return (await ExecuteRequestToProtectedUrl<TechniqueGuideMap>(request, ct)).Data;
      }

    public async Task<Pass.TechniqueGuideMap> GetMilestoneMap(
      Tenant tenant,
      int groupId,
      CancellationToken ct)
    {
      RestRequest request = new RestRequest(tenant.Url("api/technique/map/milestone"), HttpMethod.Get);
      request.AddQueryParameter("groupId", groupId);

      return (await this.ExecuteRequestToProtectedUrl<Pass.TechniqueGuideMap>(request, ct)).Data;
    }

    public async Task<Pass.TechniqueGuideMap> GetMilestoneMapInSection(
      Tenant tenant,
      int groupId,
      CancellationToken ct)
    {
      // Same endpoint as GetMilestoneMap; the only difference is the extra inrootsection=true
      // parameter.
      IRestRequest request = new RestRequest(tenant.Url("api/technique/map/milestone"), HttpMethod.Get).AddQueryParameter("groupId", groupId).AddQueryParameter("inrootsection", true);

        return (await this.ExecuteRequestToProtectedUrl<Pass.TechniqueGuideMap>(request, ct)).Data;
    }

    public Task<Pass.TechniqueGuideMap> GetAllProceduresMap(
      Tenant tenant,
      int groupId,
      CancellationToken ct)
    {
      // Delegates to the overload below with a null specialtyId.
      return this.GetAllProceduresMap(tenant, groupId, null, ct);
    }

    public async Task<Pass.TechniqueGuideMap> GetAllProceduresMap(
      Tenant tenant,
      int groupId,
      string specialtyId,
      CancellationToken ct)
    {
      IRestRequest request = (new RestRequest(tenant.Url("api/technique/map/all"), HttpMethod.Get)).AddQueryParameter("groupId", groupId);
        // specialtyId is the only parameter here added through AddNonDefaultParameter rather than
        // AddQueryParameter.
        request.AddNonDefaultParameter("specialtyId", specialtyId);

        return (await this.ExecuteRequestToProtectedUrl<Pass.TechniqueGuideMap>(request, ct)).Data;
    }

    public Task MarkAsRead(Tenant tenant, string id, string procedureSkillId, bool marked, CancellationToken ct)
    {
      // The POST body carries ProcedureSkillId and Marked, so this same endpoint is called whether
      // marked is true or false.
      IRestRequest request = (new RestRequest(tenant.Url("api/techniqueguides/" + Uri.EscapeUriString(id) + "/markread"), HttpMethod.Post)).AddJsonBody(new
      {
        ProcedureSkillId = procedureSkillId,
        Marked = marked,
      });

        return this.ExecuteRequestToProtectedUrl(request, ct);
    }
  }
}
