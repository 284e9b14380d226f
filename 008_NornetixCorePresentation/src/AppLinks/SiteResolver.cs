/*
 * Finds the site whose domain equals the link host, ignoring case, and returns its id, or null
 * when no site matches.
 */
using System;
using System.Linq;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.AppLinks
{
    public class SiteResolver : ISiteResolver
    {
        public string? ResolveSiteId(Uri url)
        {
            var host = url.Host;
            return Sites.GetAll()
                .FirstOrDefault(s => s.Domain.Equals(host, StringComparison.OrdinalIgnoreCase))
                ?.Id;
        }
    }
}
