using Newtonsoft.Json;

namespace Nornetix.Core.Serialization
{
	/// <summary>
	/// Turns screen parameters and view-model payloads into text that an Android bundle can hold,
	/// and back. The text names each object's type, so Deserialize returns the type that was given.
	/// </summary>
	public class Serializer
	{
		private readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.All
		};

		public static Serializer Current { get; set; } = new Serializer();

		public string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, settings);
		}

		public object Deserialize(string text)
		{
			return JsonConvert.DeserializeObject(text, settings);
		}

		public T Deserialize<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text, settings);
		}
	}
}
