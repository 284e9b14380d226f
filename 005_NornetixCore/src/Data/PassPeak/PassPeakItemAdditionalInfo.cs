using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.PassPeak
{
    /// <summary>
    /// Provides additional information relevant for one (or all) items in PassPeakReadSet. 
    /// </summary>
    public class PassPeakItemAdditionalInfo
    {
        /// <summary>
        /// The total number of Flash cards for a topics.
        /// </summary>
        public int FlashCardsAllCount { get; set; }

        /// <summary>
        /// The total number of Flash cards for focus content.
        /// </summary>
        public int FlashCardsFocusCount { get; set; }

        /// <summary>
        /// The total number of "Questions" that are relevant for this topic.
        /// </summary>
        public int QuestionsAllCount { get; set; }

        /// <summary>
        /// The total number of "Evidences" that are relevant for this topic.
        /// </summary>
        public int EvidencesAllCount { get; set; }

        /// <summary>
        /// The total number of "Videos" that are relevant for this topic.
        /// </summary>
        public int VideosAllCount { get; set; }

        /// <summary>
        /// The total number of "Cases" that are relevant for this topic.
        /// </summary>
        public int CasesAllCount { get; set; }

        /// <summary>
        /// The total number of "Questions" that are relevant for this topic, and are marked as "Focus".
        /// </summary>
        public int QuestionsFocusCount { get; set; }

        /// <summary>
        /// The total number of "Evidences" that are relevant for this topic, and are marked as "Focus".
        /// </summary>
        public int EvidencesFocusCount { get; set; }

        /// <summary>
        /// The total number of "Videos" that are relevant for this topic, and are marked as "Focus".
        /// </summary>
        public int VideosFocusCount { get; set; }

        /// <summary>
        /// The total number of "Cases" that are relevant for this topic, and are marked as "Focus".
        /// </summary>
        public int CasesFocusCount { get; set; }

        /// <summary>
        /// The count of "Questions" that were answered, derived from a self-paced test.
        /// This is the total completion count, not the per-topic count.
        /// </summary>
        public int? SkillPrep { get; set; }

        /// <summary>
        /// The count of "Questions" that were answered, derived from a self-assessment test.
        /// This is the total completion count, not the per-topic count.
        /// </summary>
        public int? SkillSelfMastery { get; set; }

        /// <summary>
        /// The count of "Questions" that were answered, derived from a proctored test.
        /// This is the total completion count, not the per-topic count.
        /// </summary>
        public int? SkillAssessment { get; set; }

        /// <summary>
        /// The total number of times a topic was visited.
        /// </summary>
        public int? SkillLog { get; set; }

        /// <summary>
        /// The total number of times any content relevant to this topic was visited.
        /// </summary>
        public int? SkillLogProgress { get; set; }

        /// <summary>
        /// A list of levels that is reached when the milestone button was clicked.
        /// This is useful for showing the overall level benchmarks.
        /// </summary>
        public IList<Level> MilestoneLevels { get; set; }

        /// <summary>
        /// Returns a map of important information about the evidence type (e.g. review article, journals) for more information.
        /// </summary>
        public IList<EvidenceType> ImportanceLevels { get; set; }

        /// <summary>
        /// Returns information about the active study plan of the user, or null if not.
        /// </summary>
        public ObjectLink ActiveStudyplan { get; set; }
    }
}
