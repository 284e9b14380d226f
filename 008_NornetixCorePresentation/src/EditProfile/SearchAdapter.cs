/*
 * Adapts an asynchronous search over raw values to a search field that needs localizable items:
 * every result and the undefined value are wrapped in AdapterToLocalizable with the same localize
 * function.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class SearchAdapter<T> : IUniversalSearchAdapter<AdapterToLocalizable<T>>
    {
        private Func<string, Task<List<T>>> search;
        private Func<T, string> localizeMethod;

        public AdapterToLocalizable<T> Undefined { get; }

        public SearchAdapter(Func<string, Task<List<T>>> search, T undefined, Func<T, string> localizeMethod)
        {
            this.search = search;
            this.localizeMethod = localizeMethod;
            Undefined = new AdapterToLocalizable<T>(undefined, localizeMethod);
        }

        public async Task<IEnumerable<AdapterToLocalizable<T>>> SearchAsync(string query, CancellationToken token)
        {
            // The wrapping Select is deferred, so new wrappers are created each time the returned
            // sequence is enumerated; a null list from search throws ArgumentNullException.
            return (await search.Invoke(query)).Select(f => new AdapterToLocalizable<T>(f, localizeMethod));
        }
    }
}
