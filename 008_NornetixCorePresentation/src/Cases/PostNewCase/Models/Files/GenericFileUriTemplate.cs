/*
 * Builds file URIs from the configured base URL and the current tenant id, followed by
 * /api/files/{id}.
 */
using System;
using Nornetix.Core.BusinessLogic;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files
{
    public class GenericFileUriTemplate
    {
        private readonly StringUriTemplate value;
        public GenericFileUriTemplate(ITenantProvider tenantProvider = null)
        {
            // The tenant id is read once here, so every later Resolve call uses that tenant. For
            // example, id "42" gives a URI ending in /api/files/42.
            value = new StringUriTemplate(AppConfig.BaseUrl + tenantProvider.SelfOrResolve().Current.Id + "/api/files/{id}");
        }
        public Uri Resolve(string id) { return value.Resolve(new NamedArgument("id", id)); }
    }
}
