/*
 * Returns a URL's escaped path with its leading slash kept, since the handlers' path patterns
 * begin with a slash.
 */
using System;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public static class UriExtensions
    {
        public static string GetPath(this Uri url)
        {
            return url.GetComponents(UriComponents.Path | UriComponents.KeepDelimiter, UriFormat.UriEscaped);
        }
    }
}
