
namespace Nornetix.Core.Data.PassPeak
{
    /// <summary>
    /// Information about the Medical Specialty. This is the equivilent of PassPeakReadItem on a high level, but for PassPeakSpecialties instead.
    /// </summary>
    public class SpecialtyItem
    {
        /// <summary>
        /// The specialty id of the item.
        /// </summary>
        public string SpecialtyId { get; set; }

        /// <summary>
        /// The overall stats of the user compared to all others in the Medical Specialty.
        /// </summary>   
        public MedicalKnowledge MedicalKnowledge { get; set; }

        /// <summary>
        /// Information about the patient care progression progress of the user in the Medical Specialty.
        /// </summary>   
        public PatientCare PatientCare { get; set; }
    }
}
