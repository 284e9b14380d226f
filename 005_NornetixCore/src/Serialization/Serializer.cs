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
			// A number or an enum names no type in JSON (an int came back a long), so it goes in a
			// box that names it.
			if (value != null && (value.GetType().IsPrimitive || value.GetType().IsEnum))
			{
				value = Activator.CreateInstance(typeof(Box<>).MakeGenericType(value.GetType()), value);
			}

			return JsonConvert.SerializeObject(value, settings);
		}

		public object Deserialize(string text)
		{
			var value = JsonConvert.DeserializeObject(text, settings);
			return value is IBox box ? box.Value : value;
		}

		public T Deserialize<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text, settings);
		}

		private interface IBox
		{
			object Value { get; }
		}

		private class Box<T> : IBox
		{
			public Box(T value)
			{
				Value = value;
			}

			public T Value { get; }

			object IBox.Value => Value;
		}
	}
}
