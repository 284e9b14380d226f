/*
 * Reads a TimeZoneInfo from the string form produced by TimeZoneInfo.ToSerializedString. Writing
 * is turned off, and any token that is not a string, such as a JSON null, yields null.
 */
using System;
using Newtonsoft.Json;

namespace Nornetix.Core.HttpServices.Services.Groups
{
    public class TimeZoneInfoConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new InvalidOperationException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // FromSerializedString throws a SerializationException when the text is not in that
            // serialized form.
            return reader.TokenType == JsonToken.String
                       ? TimeZoneInfo.FromSerializedString(reader.Value.ToString())
                       : null;
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof (TimeZoneInfo);
        }
    }
}
