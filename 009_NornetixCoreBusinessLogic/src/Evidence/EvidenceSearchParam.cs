/*
 * Holds evidence search filters and sort flags. Empty reports whether none of them is set, and
 * Copy produces a new instance with every property carried over, so callers can change a copy
 * without touching the original.
 */
namespace Nornetix.Core.BusinessLogic.Evidence
{
    public class EvidenceSearchParam
    {
        public int? CreatedBy { get; set; }

        public string Category { get; set; }

        public int? TopicId { get; set; }

        public string DiagnosisSearch { get; set; }

        public bool SortByResponses { get; set; }

        public string Specialty { get; set; }

        public bool SortByPublishDate { get; set; }

        public bool SortByAddDate { get; set; }

        /// <summary>
        /// True only when both ids are null, all three strings are null or empty, and every sort
        /// flag is false; an empty Category string counts the same as null.
        /// </summary>
        public bool Empty
        {
            get
            {
                return CreatedBy.HasValue == false
                       && TopicId.HasValue == false
                       && string.IsNullOrEmpty(Category)
                       && string.IsNullOrEmpty(DiagnosisSearch)
                       && string.IsNullOrEmpty(Specialty) 
                       && !SortByResponses && !SortByPublishDate && !SortByAddDate;
            }
        }

        /// <summary>
        /// Copies all eight properties; strings are shared references, but since they are
        /// immutable, setting a property on the copy leaves this instance unchanged.
        /// </summary>
        public EvidenceSearchParam Copy()
        {
            return new EvidenceSearchParam
            {
                CreatedBy = CreatedBy,
                Category = Category,
                TopicId = TopicId,
                DiagnosisSearch = DiagnosisSearch,
                SortByResponses = SortByResponses,
                Specialty = Specialty,
                SortByPublishDate = SortByPublishDate,
                SortByAddDate = SortByAddDate
            };
        }
    }
}
