/*
 * Named filters for finding cards, held in a get-only dictionary with case-sensitive string keys.
 */
namespace Nornetix.Core.Data.Cards.Lookup;

public class FlashCardLookup
{
	public IDictionary<string, object> Filters { get; } = new Dictionary<string, object>();
}
