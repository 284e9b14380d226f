using System;
using System.Collections.Generic;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// Holds parameters passed by reference between screens: the sender puts an object and passes
    /// its key in the intent, the receiver extracts it once.
    /// </summary>
    public class ParametersClipboard
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public static ParametersClipboard Instance { get; } = new ParametersClipboard();

        public string Put(object parameters)
        {
            var key = Guid.NewGuid().ToString();
            items[key] = parameters;
            return key;
        }

        public object Extract(string key)
        {
            if (key != null && items.Remove(key, out var parameters))
            {
                return parameters;
            }

            return null;
        }
    }
}
