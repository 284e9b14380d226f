// Stand-in of RestSharp.Portable for this project: the response as read from HttpClient.
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace RestSharp.Portable
{
    /// <summary>
    /// Keeps a response's status, raw bytes, headers and media type; Content decodes the bytes as
    /// UTF-8 on every read, and IsSuccess covers 200 to 299.
    /// </summary>
    public interface IRestResponse
    {
        HttpStatusCode StatusCode { get; }

        bool IsSuccess { get; }

        byte[] RawBytes { get; }

        string Content { get; }

        HttpResponseHeaders Headers { get; }
    }

    public interface IRestResponse<T> : IRestResponse
    {
        T Data { get; }
    }

    public class RestResponse : IRestResponse
    {
        public RestResponse(HttpStatusCode statusCode, byte[] rawBytes, HttpResponseHeaders headers, string contentType)
        {
            StatusCode = statusCode;
            RawBytes = rawBytes;
            Headers = headers;
            ContentType = contentType;
        }

        public HttpStatusCode StatusCode { get; }

        public bool IsSuccess => (int)StatusCode >= 200 && (int)StatusCode <= 299;

        public byte[] RawBytes { get; }

        public string Content => Encoding.UTF8.GetString(RawBytes);

        public HttpResponseHeaders Headers { get; }

        /// <summary>The media type of the body, without parameters; null when the server sent none.</summary>
        public string ContentType { get; }
    }

    public class RestResponse<T> : RestResponse, IRestResponse<T>
    {
        public RestResponse(RestResponse response, T data)
            : base(response.StatusCode, response.RawBytes, response.Headers, response.ContentType)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
