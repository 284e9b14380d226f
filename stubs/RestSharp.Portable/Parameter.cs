// Stand-in of RestSharp.Portable for this project: a request parameter and where it travels.
using System.Net.Http.Headers;

namespace RestSharp.Portable
{
    public enum ParameterType
    {
        /// <summary>Query string on GET/DELETE, form field on POST/PUT/PATCH without a body.</summary>
        GetOrPost,
        UrlSegment,
        HttpHeader,
        QueryString,
        /// <summary>Unnamed: the whole body; named: a form field.</summary>
        RequestBody,
    }

    public class Parameter
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public ParameterType Type { get; set; }

        public MediaTypeHeaderValue ContentType { get; set; }

        /// <summary>Set for a file part; Value then holds its bytes.</summary>
        public string FileName { get; set; }
    }
}
