// Stand-in of RestSharp.Portable for this project: the request and the ways parameters are added.
using System.Net.Http;
using System.Net.Http.Headers;

namespace RestSharp.Portable
{
    /// <summary>
    /// Holds a request's method, resource and an ordered parameter list; every Add method appends
    /// one Parameter and returns the request. A Uri resource is kept as its absolute form, or as
    /// its original string when relative. AddJsonBody does the same as AddBody, and AddFile copies
    /// the stream into a byte array sent as a GetOrPost file parameter.
    /// </summary>
    public interface IRestRequest
    {
        HttpMethod Method { get; set; }

        string Resource { get; set; }

        IList<Parameter> Parameters { get; }

        IRestRequest AddParameter(Parameter parameter);

        IRestRequest AddParameter(string name, object value);

        IRestRequest AddParameter(string name, object value, ParameterType type);

        IRestRequest AddQueryParameter(string name, object value);

        IRestRequest AddUrlSegment(string name, object value);

        IRestRequest AddHeader(string name, object value);

        IRestRequest AddBody(object body);

        IRestRequest AddJsonBody(object body);

        IRestRequest AddFile(string name, Stream input, string fileName);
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

        public IRestRequest AddParameter(string name, object value)
            => AddParameter(name, value, ParameterType.GetOrPost);

        public IRestRequest AddParameter(string name, object value, ParameterType type)
            => AddParameter(new Parameter { Name = name, Value = value, Type = type });

        public IRestRequest AddQueryParameter(string name, object value)
            => AddParameter(name, value, ParameterType.QueryString);

        public IRestRequest AddUrlSegment(string name, object value)
            => AddParameter(name, value, ParameterType.UrlSegment);

        public IRestRequest AddHeader(string name, object value)
            => AddParameter(name, value, ParameterType.HttpHeader);

        /// <summary>The object is sent as the JSON body.</summary>
        public IRestRequest AddBody(object body)
            => AddParameter(new Parameter
            {
                Type = ParameterType.RequestBody,
                Value = body,
                ContentType = new MediaTypeHeaderValue("application/json"),
            });

        public IRestRequest AddJsonBody(object body)
            => AddBody(body);

        /// <summary>The stream is read now, so the caller may close it before the request is sent.</summary>
        public IRestRequest AddFile(string name, Stream input, string fileName)
        {
            using var buffer = new MemoryStream();
            input.CopyTo(buffer);
            return AddParameter(new Parameter
            {
                Name = name,
                Value = buffer.ToArray(),
                FileName = fileName,
                Type = ParameterType.GetOrPost,
            });
        }
    }
}
