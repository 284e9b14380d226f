/*
 * Describes one question filter by name, display name and kind, with selection settings attached.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    public class QuestionFilter
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public FilterType Type { get; set; }

        public SelectionFilterSpecification Selection { get; set; }
    }
}
