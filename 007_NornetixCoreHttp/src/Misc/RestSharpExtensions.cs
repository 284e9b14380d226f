/*
 * Extension helpers that read a response body leniently and write auth, user agent, paging,
 * sorting and content-segment values onto requests. The helpers that return IRestRequest can be
 * chained. Each helper skips values that are absent or default, and AddBreakdownFilter reuses
 * AddSegments in the same way.
 */
namespace Nornetix.Core.Http.Misc
{
    using System;
    using System.Collections.Generic;
    using Data.Common;
    using RestSharp.Portable;
    using RestSharp.Portable.Deserializers;

    public static class RestSharpExtensions
    {
        /// <summary>
        /// Any exception during deserialization yields default(T), which is null for reference
        /// types, so callers cannot tell an empty body from a failed one.
        /// </summary>
        public static T GetContent<T>(this IRestResponse response)
        {
            try
            {
                return new JsonDeserializer().Deserialize<T>(response);
            }
            catch
            {
                return default(T);
            }
        }

        public static void AddUserAgentHeader(this IRestRequest request, string value)
        {
            // A null or empty value leaves the request without a User-Agent header.
            if (!string.IsNullOrEmpty(value))
                request.AddHeader("User-Agent", value);
        }

        /// <summary>
        /// For the token abc, the header value is Bearer abc.
        /// </summary>
        public static void AddAuthToken(this IRestRequest request, string token)
            => request.AddHeader("Authorization", "Bearer " + token);

        public static IRestRequest AddTakeOptions(this IRestRequest request, TakeOptions options)
        {
            if (options != null)
            {
                // A Skip or Take of zero or less is omitted rather than sent.
                if (options.Skip > 0)
                    request = request.AddQueryParameter("skip", options.Skip);

                if (options.Take > 0)
                    request = request.AddQueryParameter("take", options.Take);

                if (!string.IsNullOrEmpty(options.Hint))
                    request = request.AddQueryParameter("hint", options.Hint);

                // Count is sent whenever it is not null, including its zero or false-like values.
                if (options.Count != null)
                    request = request.AddQueryParameter("count", options.Count);
            }

            return request;
        }

        public static IRestRequest AddSortOptions(this IRestRequest request, SortOptions options)
        {
            if (options != null)
            {
                if (!string.IsNullOrEmpty(options.By))
                    request = request.AddQueryParameter("sort.by", options.By);

                // Any Direction other than Asc is sent as desc; Asc is never sent explicitly.
                if (options.Direction != SortDirection.Asc)
                    request = request.AddQueryParameter("sort.direction", "desc");
            }

            return request;
        }

        public static IRestRequest AddSegments(this IRestRequest request, IList<ContentSegment> segments)
        {
            if (segments != null)
            {
                var count = 0;
                // The counter advances for every segment, even one with no Level or Type, so
                // indices match list positions: the third segment writes segments[2].Level.
                foreach (var segment in segments)
                {
                    if (segment.Level != null)
                        request = request.AddQueryParameter($"segments[{count}].Level", segment.Level);
                    
                    if (segment.Type != null)
                        request = request.AddQueryParameter($"segments[{count}].Type", segment.Type);
                    
                    count++;
                }
            }

            return request;
        }
        
        public static IRestRequest AddBreakdownFilter(this IRestRequest request, ContentBreakdownFilter filter)
        {
            if (filter != null)
            {
                // targetOnly is always written when a filter is present, and it is written before
                // the segments.
                request = request
                    .AddQueryParameter("targetOnly", filter.TargetOnly)
                    .AddSegments(filter.Segments);
            }
            
            return request;
        }
    }
}
