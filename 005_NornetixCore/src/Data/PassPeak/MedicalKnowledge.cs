using Newtonsoft.Json;

namespace Nornetix.Core.Data.PassPeak
{
    /// <summary>
    /// Information about the knowledge of a user in regards to a specific item in the Journey.
    /// </summary>
    public class MedicalKnowledge
    {
        /// <summary>
        /// The percentage of topics progress made by the user.
        /// </summary>
        public int? TopicsProgess { get; set; }

        /// <summary>
        /// The percentage of question progress made by the user.
        /// </summary>
        public int? QuestionsProgress { get; set; }

        /// <summary>
        /// The percentage of completion of questions.
        /// </summary>
        public int? QuestionsCompletion { get; set; }

        /// <summary>
        /// The percentage of evidence progress made by the user.
        /// </summary>
        public int? EvidenceProgress { get; set; }

        /// <summary>
        /// The percentage of completion of evidence.
        /// </summary>
        public int? EvidenceCompletion { get; set; }

        /// <summary>
        /// The percentage of cases progress made by the user.
        /// </summary>
        public int? CasesProgress { get; set; }

        /// <summary>
        /// The percentage of completion of cases.
        /// </summary>
        public int? CasesCompletion { get; set; }

        /// <summary>
        /// The percentage of video progress made by the user.
        /// </summary>
        public int? VideosProgress { get; set; }

        /// <summary>
        /// The percentage of completion of videos.
        /// </summary>
        public int? VideosCompletion { get; set; }
    }
}
