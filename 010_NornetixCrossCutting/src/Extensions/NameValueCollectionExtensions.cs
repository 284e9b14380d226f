using System;
using System.Collections.Specialized;
using System.Linq;

namespace Nornetix.CrossCutting.Extensions
{
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// "key=value" pairs joined by '&amp;', each part escaped, in the order the keys were added.
        /// </summary>
        public static string ToQueryString(this NameValueCollection self) =>
            string.Join("&", self.AllKeys.Select(key => $"{Uri.EscapeDataString(key)}={Uri.EscapeDataString(self[key] ?? string.Empty)}"));
    }
}
