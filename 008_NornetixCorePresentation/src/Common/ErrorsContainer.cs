/*
 * Keeps validation messages per property name and reports, on each write, whether that property's
 * messages actually changed, so callers raise change notifications only when needed. Empty arrays
 * are removed rather than stored, which keeps HasErrors equal to "some property has a message";
 * the readers hand out new lists instead of the dictionary itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Common
{
    public class ErrorsContainer
    {
        private readonly IDictionary<string, object[]> _errors = new Dictionary<string, object[]>();

        public bool HasErrors => _errors.Count > 0;

        // Returns true if error collection for the specified property changes, otherwise returns false
        public bool SetErrors(string propertyName, object[] errors)
        {
            // An empty array clears the property, and the result is true only if the property had
            // an entry to remove.
            if (errors?.Length == 0)
            {
                return _errors.Remove(propertyName);
            }
            else
            {
                // Compares in order against the current messages, or an empty sequence when there
                // are none: new {"A","B"} against stored {"A","B"} returns false, while against
                // stored {"B","A"} the entry is replaced and true is returned.
                if (GetErrorsInternal(propertyName).SequenceEqual(errors))
                {
                    return false;
                }

                _errors[propertyName] = errors;

                return true;
            }
        }

        public IEnumerable GetErrors(string propertyName) => GetErrorsInternal(propertyName).ToList();

        public IList<KeyValuePair<string, IEnumerable>> GetErrors() =>
            _errors.Select(x => new KeyValuePair<string, IEnumerable>(x.Key, x.Value)).ToList();

        public IList<string> GetProperties() => _errors.Keys.ToList();

        public void Clear() => _errors.Clear();

        public bool Clear(string propertyName) => _errors.Remove(propertyName);

        private IEnumerable<object> GetErrorsInternal(string propertyName) => _errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<object>();
    }
}
