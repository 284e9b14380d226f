/*
 * Declares observable content rates, either for one item by id and type or for a whole item type,
 * and a call that submits a score for an item.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Content
{
    public interface IContentRates
    {
        public struct RateRequest
        {
            public string Id { get; init; }
            public ItemType Type { get; init; }
            public int Score { get; init; }
        }
        IObservable<ContentRate> RatesFor( string id, ItemType type );
        IObservable<ContentRate> RatesFor( ItemType type );
        
        ContentRate Rate( RateRequest request );
    }
}
