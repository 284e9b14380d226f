/*
 * Turns a raw hit object into a T by asking the adapter, with the adapter's interface deciding how
 * the hit is typed.
 */
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class SearchItem<T> : IScalar<T>
    {
        private readonly ISearchAdapter<T> adapter;
        private readonly object hit;

        public SearchItem(
            ISearchAdapter<T> adapter,
            object hit)
        {
            this.adapter = adapter;
            this.hit = hit;
        }
        
        public T Value
        {
            get
            {
                // The first matching case wins, so an adapter that implements several of these
                // interfaces is treated as an elastic adapter first, then as a keyword adapter.
                switch (this.adapter)
                {
                    case IElasticSearchAdapter<T> es:
                        return es.GetItemFrom(this.hit.CastTo<SearchHit>());
                    case IKeywordSearchAdapter<T> ks:
                        return ks.GetItemFrom(this.hit.CastTo<KeywordSearchHit>());
                    case IUniversalSearchAdapter<T> u:
                        // Universal adapters return items that are already T, so the hit is only
                        // cast.
                        return this.hit.CastTo<T>();
                    default:
                        // Unrecognised or null adapters give default(T).
                        return default;
                }
            }
        }
    }
}
