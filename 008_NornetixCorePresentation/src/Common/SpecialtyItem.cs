/*
 * Wraps a Speciality with MedicalKnowledge and PatientCare values that only this assembly can set;
 * the setters are plain, so assigning them raises no change notification.
 */
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Common
{
    public class SpecialtyItem : ObservableObject
    {
        public SpecialtyItem(Speciality specialty)
        {
            Specialty = specialty;
        }

        public Speciality Specialty { get; }

        public PassPeak.MedicalKnowledge MedicalKnowledge { get; internal set; }

        public PassPeak.PatientCare PatientCare { get; internal set; }
    }
}
