/*
 * Universal search adapter over a fixed list: any query returns the whole items array given at
 * construction, with Undefined as the placeholder value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class InMemoryItemsSearchAdapter<T> : IUniversalSearchAdapter<T>
    {
        private readonly T[] items;

        public InMemoryItemsSearchAdapter(
            T undefined,
            params T[] items)
        {
            this.items = items;
            this.Undefined = undefined;
        }
        
        public T Undefined { get; }

        public async Task<IEnumerable<T>> SearchAsync(
            string query, 
            CancellationToken token)
        {
            // Query and token are not used, so the same array instance comes back for every query,
            // including an empty one.
            return this.items;
        }
    }
}
