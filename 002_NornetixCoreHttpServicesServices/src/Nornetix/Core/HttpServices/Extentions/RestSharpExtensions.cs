/*
 * Reads the server's time from the api-time header by parsing its first value with the invariant
 * culture and converting it to UTC; it returns null when the header is missing or does not parse.
 */
using RestSharp.Portable;
using System;
using System.Globalization;
using System.Linq;

namespace Nornetix.Core.HttpServices.Extentions
{
    public static class RestSharpExtensions
    {
        public static DateTime? GetServerTimeFromResponse(this IRestResponse response)
        {
            DateTime? serverTime = null;
            if (response.Headers.TryGetValues("api-time", out var headerValues))
            {
                if (DateTime.TryParse(
                    headerValues.FirstOrDefault(),
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal,
                    out var result))
                {
                    serverTime = result;
                }
            }
            return serverTime;
        }
    }
}
