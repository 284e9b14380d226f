/*
 * Deserializes successful response bodies with Json.NET and the supplied converters, treating an
 * empty body or a JSON null as a broken transfer rather than valid data.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using RestSharp.Portable;
using RestSharp.Portable.Deserializers;

namespace Nornetix.Core.Http.Misc
{
    class ResponseValidatingJsonDeserializer : IDeserializer
    {
        private readonly IEnumerable<JsonConverter> _converters;

        public ResponseValidatingJsonDeserializer(
            IEnumerable<JsonConverter> converters)
        {
            // The converters are copied when the deserializer is constructed, so later changes to
            // the caller's collection are not seen; null means no converters.
            _converters = new List<JsonConverter>(converters ?? new JsonConverter[] {});
        }

        public T Deserialize<T>(
            IRestResponse response)
        {
            if (!response.IsSuccess)
            {
                // Failed responses yield default(T) without reading the body.
                return default(T);
            }

            if (response.RawBytes.Length == 0)
            {
                throw IncompleteResponseException();
            }

            // A new serializer is built on each call and loaded with the copied converters, so
            // calls share no serializer state.
            var serializer = new JsonSerializer();

            foreach (var converter in _converters)
            {
                serializer.Converters.Add(converter);
            }

            using (var memoryStream = new MemoryStream(response.RawBytes))
            using (var streamReader = new StreamReader(memoryStream))
            {
                var result = serializer.Deserialize<T>(new JsonTextReader(streamReader));

                // A body of just null deserializes to null for reference types and is reported the
                // same way as an empty body.
                if (result == null)
                {
                    throw IncompleteResponseException();
                }

                return result;
            }
        }

        private static WebException IncompleteResponseException()
        {
            return new WebException(
                "Incomplete response received: request may has been aborted or underlying " +
                "connection was closed unexpectedly.");
        }
    }
}
