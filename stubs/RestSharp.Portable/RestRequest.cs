// Stand-in of RestSharp.Portable for this project: the request and the ways parameters are added.
using System.Net.Http;
using System.Net.Http.Headers;

namespace RestSharp.Portable
{
    public interface IRestRequest
    {
        HttpMethod Method { get; set; }

        string Resource { get; set; }

        IList<Parameter> Parameters { get; }

        IRestRequest AddParameter(Parameter parameter);
    }

    public class RestRequest : IRestRequest
    {
        public RestRequest(string resource)
            : this(resource, HttpMethod.Get)
        {
        }

        public RestRequest(string resource, HttpMethod method)
        {
            Resource = resource;
            Method = method;
        }

        public RestRequest(Uri resource)
            : this(resource, HttpMethod.Get)
        {
        }

        public RestRequest(Uri resource, HttpMethod method)
            : this(resource.IsAbsoluteUri ? resource.AbsoluteUri : resource.OriginalString, method)
        {
        }

        public HttpMethod Method { get; set; }

        public string Resource { get; set; }

        public IList<Parameter> Parameters { get; } = new List<Parameter>();

        public IRestRequest AddParameter(Parameter parameter)
        {
            Parameters.Add(parameter);
            return this;
        }
    }

    public static class RestRequestExtensions
    {
        public static IRestRequest AddParameter(this IRestRequest request, string name, object value)
            => request.AddParameter(name, value, ParameterType.GetOrPost);

        public static IRestRequest AddParameter(this IRestRequest request, string name, object value, ParameterType type)
            => request.AddParameter(new Parameter { Name = name, Value = value, Type = type });

        public static IRestRequest AddQueryParameter(this IRestRequest request, string name, object value)
            => request.AddParameter(name, value, ParameterType.QueryString);

        public static IRestRequest AddUrlSegment(this IRestRequest request, string name, object value)
            => request.AddParameter(name, value, ParameterType.UrlSegment);

        public static IRestRequest AddHeader(this IRestRequest request, string name, object value)
            => request.AddParameter(name, value, ParameterType.HttpHeader);

        /// <summary>The object is sent as the JSON body.</summary>
        public static IRestRequest AddBody(this IRestRequest request, object body)
            => request.AddParameter(new Parameter
            {
                Type = ParameterType.RequestBody,
                Value = body,
                ContentType = new MediaTypeHeaderValue("application/json"),
            });

        public static IRestRequest AddJsonBody(this IRestRequest request, object body)
            => request.AddBody(body);

        /// <summary>The stream is read now, so the caller may close it before the request is sent.</summary>
        public static IRestRequest AddFile(this IRestRequest request, string name, Stream input, string fileName)
        {
            using var buffer = new MemoryStream();
            input.CopyTo(buffer);
            return request.AddParameter(new Parameter
            {
                Name = name,
                Value = buffer.ToArray(),
                FileName = fileName,
                Type = ParameterType.GetOrPost,
            });
        }
    }
}
