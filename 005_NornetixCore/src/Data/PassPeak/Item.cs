namespace Nornetix.Core.Data.PassPeak
{
    /// <summary>
    /// Represents a PassPeak Topic (or "journey unit").
    /// </summary>
    public class Item
    {
        /// <summary>
        /// System-wide unique identifier of the item.
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// The overall stats of the user compared to all others.
        /// Note that for topics that are not in the exam blueprint, only the time tracking statistics will be filled as for the others only the medical knowledge progress data will be provided as well as PatientCare.SelfProgress.
        /// </summary>   
        public MedicalKnowledge MedicalKnowledge { get; set; }

        /// <summary>
        /// Information about the patient care progression progress of the user.
        /// </summary>   
        public PatientCare PatientCare { get; set; }

        /// <summary>
        /// Additional information relevant for this item.
        /// </summary>
        public PassPeakItemAdditionalInfo PassPeakItemAdditionalInfo { get; set; }
    }
}
