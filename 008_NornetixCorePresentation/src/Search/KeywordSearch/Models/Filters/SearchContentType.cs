/*
 * Describes one content type option in the search filter, with its item count and selection state.
 */
namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters
{
    public class SearchContentType
    {
        public int TypeId { get; set; }
        public long NumberOfItems { get; set; }
        public bool Selected { get; set; }
        public string ContentName { get; set;  }
    }
}
