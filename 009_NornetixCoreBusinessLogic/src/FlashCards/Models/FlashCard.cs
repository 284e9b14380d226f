/*
 * Holds one flash card's data in settable properties: numeric ids, the topic bullet it belongs to,
 * the topic's path strings, a content URL and the question text.
 */
namespace Nornetix.Core.BusinessLogic.FlashCards.Models
{
    /// <summary>
    /// Marked obsolete, so any code that uses this type gets a compiler warning.
    /// </summary>
    [Obsolete]
    public class FlashCard
    {
        /// <summary>
        /// Neither bullet id list has an initializer, so both stay null until assigned.
        /// </summary>
        public List<string> CheckedBulletsIdList { get; set; }
        public List<string> UnCheckedBulletsIdsList { get; set; }
        public int FlashCardId { get; set; }
        public Guid TopicBulletId { get; set; }
        public int ComplexityId { get; set; }
        public string FlashCardSourceName { get; set; }
        public string TopicSubspecialty { get; set; }
        public string TopicField { get; set; }
        public string TopicChapter { get; set; }
        public string TopicTitle { get; set; }
        public string TopicBulletSectionTitle { get; set; }
        public string TopicBulletSectionB1Title { get; set; }
        public string ContentUrl { get; set; }
        public string Question { get; set; }
    }
}
