/*
 * A Newtonsoft converter that stores ContentId as one JSON string, reading it through
 * ContentId.TryParse and writing it through ToString.
 */
using System;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Common
{
	public class ContentIdCoverter: JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ContentId);
		}

		public override bool CanRead => true;
		public override bool CanWrite => true;

		public override object ReadJson(JsonReader reader, Type objectType, object? existingValue,
			JsonSerializer serializer)
		{
			// For a token that is not a string, reader.Value as string yields null, so that token
			// fails parsing just as malformed text does.
			if (ContentId.TryParse(reader.Value as string, out var result) && result is not null)
			{
				return result;
			}

			// Any value that does not parse makes deserialization throw.
			throw new InvalidOperationException();
		}

		public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
		{
			if (value is ContentId id)
			{
				writer.WriteValue(id.ToString());
				return;
			}

			// Any value that is not a ContentId throws.
			throw new InvalidOperationException();
		}
	}
}
