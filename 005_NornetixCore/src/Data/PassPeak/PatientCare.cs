using Nornetix.Core.Data.Topics;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.PassPeak
{
    /// <summary>
    /// Statistics relating to the Patient Care domain.
    /// </summary>
    public class PatientCare
    {
        /// <summary>
        /// Provides tasks related to the system that were accomplished.
        /// </summary>
        public Accomplishment TaskProgress { get; set; }

        /// <summary>
        /// Contains the presently known progress of the user on this topic.
        /// </summary>
        public int? SelfProgress { get; set; }

        /// <summary>
        /// Contains the achieved level of this user in the QA assesment system.
        /// </summary>
        public float? AchievedLevel { get; set; }
    }
}
