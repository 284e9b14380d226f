/*
 * Search outcome that carries only the inherited query, with no items and no error.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class EmptyLifeSearchResult : LifeSearchResult
    {
    }
}
