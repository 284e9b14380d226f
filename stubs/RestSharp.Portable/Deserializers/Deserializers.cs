// Stand-in of RestSharp.Portable for this project: response body deserializers.
using Newtonsoft.Json;

namespace RestSharp.Portable.Deserializers
{
    public interface IDeserializer
    {
        T Deserialize<T>(IRestResponse response);
    }

    /// <summary>Reads the body as JSON with Newtonsoft's defaults.</summary>
    public class JsonDeserializer : IDeserializer
    {
        public T Deserialize<T>(IRestResponse response)
            => JsonConvert.DeserializeObject<T>(response.Content);
    }
}
