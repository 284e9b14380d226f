/*
 * Base search outcome holding the query text; subclasses add items, an exception or nothing.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class LifeSearchResult
    {
        public string Query { get; set; }
    }
}
