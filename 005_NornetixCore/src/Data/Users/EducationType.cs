/*
 * Education stages numbered 1 to 5, so the default value 0 matches none.
 */
namespace Nornetix.Core.Data.Users;

public enum EducationType
{
    Undergraduate = 1,
    MedicalProffessionalSchool = 2,
    Internship = 3,
    Residency = 4,
    Fellowship = 5,
}
