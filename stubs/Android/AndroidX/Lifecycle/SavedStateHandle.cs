// Stand-in of Android for this project: androidx.lifecycle.SavedStateHandle, values a view model keeps by key.
namespace AndroidX.Lifecycle
{
    public sealed class SavedStateHandle : Java.Lang.Object
    {
        readonly Dictionary<string, Java.Lang.Object> values = new();

        public bool Contains(string key) => values.ContainsKey(key);

        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        public void Set(string key, Java.Lang.Object value) => values[key] = value;

        public Java.Lang.Object Remove(string key)
        {
            values.Remove(key, out var value);
            return value;
        }

        public ICollection<string> Keys() => values.Keys.ToList();
    }
}
