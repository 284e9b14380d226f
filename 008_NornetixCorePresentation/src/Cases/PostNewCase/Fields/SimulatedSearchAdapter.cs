/*
 * Fake universal search adapter over a fixed item list, whose results shrink as the query grows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class SimulatedSearchAdapter<T> : IUniversalSearchAdapter<T>
    {
        private readonly T[] items;

        public SimulatedSearchAdapter(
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
            // Skips as many items as the query has characters: with five items, query "ab" returns
            // the last three, and a query of five or more characters returns none.
            return this.items
                .Skip(query.Length)
                .SelfOrEmpty();
        }
    }
}
