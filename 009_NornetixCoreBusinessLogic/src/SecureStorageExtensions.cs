/*
 * Layers string and JSON access over a byte-oriented secure storage: strings are stored as UTF-8
 * bytes, and typed values are serialized to JSON with Newtonsoft.Json and then stored as strings.
 */
using Newtonsoft.Json;
using System.Text;

namespace Nornetix.Core.BusinessLogic;

public static class SecureStorageExtensions
{
	public static void SetString(this ISecureStorage storage, string key, string value)
	{
		var bytes = Encoding.UTF8.GetBytes(value);
		storage.Set(key, bytes);
	}

	public static string GetString(this ISecureStorage storage, string key)
	{
		var data = storage.Get(key);
		return data is null ? null : Encoding.UTF8.GetString(data, 0, data.Length);
	}

	public static void Set<T>(this ISecureStorage storage, string key, T value)
	{
		var json = JsonConvert.SerializeObject(value);
		SetString(storage, key, json);
	}

	public static T Get<T>(this ISecureStorage storage, string key)
	{
		var json = GetString(storage, key);
		// A missing key returns default(T), for example null for a class and 0 for an int.
		return json is null ? default : JsonConvert.DeserializeObject<T>(json);
	}
}
