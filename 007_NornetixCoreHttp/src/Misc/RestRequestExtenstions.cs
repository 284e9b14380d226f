/*
 * Encodes a sequence as one pipe-separated, lower-cased query parameter.
 */
namespace Nornetix.Core.Http.Misc
{
    using System.Collections.Generic;
    using System.Linq;
    using RestSharp.Portable;

    public static class RestRequestExtenstions
    {
        /// <summary>
        /// Items whose text is null or empty are dropped before lower-casing, so the values Red,
        /// empty and Blue give red|blue. A null sequence, or one with nothing left after filtering,
        /// adds no parameter.
        /// </summary>
        public static IRestRequest AddArray<T>(this IRestRequest request, string parameter, IEnumerable<T> values)
        {
            if (values != null)
            {
                string value = string.Join("|", values.Select(x => x.ToString()).Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()));
                if (!string.IsNullOrEmpty(value))
                    request = request.AddQueryParameter(parameter, value);
            }

            return request;
        }
    }
}
