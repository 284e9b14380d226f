/*
 * Builds tenant-scoped URLs by joining the base URL, the tenant Id and a path with one leading
 * slash removed. For example, tenant "4" and "/api/x" give "{BaseUrl}4/api/x".
 */
namespace Nornetix.Core.BusinessLogic
{
    public class Tenant
    {
        private readonly string _baseUrl;

        public string Id { get; }

        public Tenant(string id)
        {
            _baseUrl = $"{AppConfig.BaseUrl}{id}/";
            Id = id;
        }

        public string Url(string url)
        {
            if (url.StartsWith("/")) { url = url.Substring(1, url.Length - 1); }

            return _baseUrl + url;
        }

        /// <summary>
        /// Throws when no site is selected, so it is usable only after SetSite or Renew has
        /// restored a site.
        /// </summary>
        public static Tenant Current => App.Session.Site?.Tenant ?? throw new System.InvalidOperationException("Site context is undefined."); 
    }

    public class TenantProvider : ITenantProvider
    {
        public Tenant Current => Tenant.Current;
    }
}
