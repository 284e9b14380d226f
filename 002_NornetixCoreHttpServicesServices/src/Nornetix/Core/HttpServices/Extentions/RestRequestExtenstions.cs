/*
 * Extension methods that add optional query parameters to a RestSharp request, skipping any that
 * would carry no value, and return the request so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Comments;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Extentions
{
    internal static class RestRequestExtenstions
    {
        public static IRestRequest AddArray<T>(this IRestRequest request, string parameter, IEnumerable<T> values)
        {
            if (values != null)
            {
                // Values are stringified, empties dropped and the rest lowercased and joined with
                // a bar, so [Foo, "", Bar] gives "foo|bar".
                var strings = string.Join("|", values.Select(x => x.ToString())
                    .Where(x => !string.IsNullOrEmpty(x))
                    .Select(x => x.ToLower()));

                // A null list, or one whose values are all empty, adds no parameter.
                if (!string.IsNullOrEmpty(strings))
                {
                    request = request.AddQueryParameter(parameter, strings);
                }
            }
            return request;
        }
        public static IRestRequest AddNonDefaultParameter<T>(this IRestRequest request, string name, T value)
        {
            // Default values are skipped, so 0 for an int or null for a reference type can never
            // be sent through this method.
            if (EqualityComparer<T>.Default.Equals(value, default(T)))
                return request;

            return request.AddQueryParameter(name, value);
        }

        public static IRestRequest AddContentTarget(this IRestRequest request, ContentLink target)
        {
            if (target != null)
            {
                request = request.AddQueryParameter("id", target.Id)
                    .AddQueryParameter("type", target.Type);

                // For a non-null target, id and type are always added; parentId only when
                // non-empty and parentType only when not null.
                if (!string.IsNullOrEmpty(target.ParentId))
                    request = request.AddQueryParameter("parentId", target.ParentId);

                if (target.ParentType != null)
                    request = request.AddQueryParameter("parentType", target.ParentType);
            }

            return request;
        }
    }
}
