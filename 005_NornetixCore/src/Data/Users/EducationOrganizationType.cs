/*
 * Kinds of education organization, with Undefined as the zero value.
 */
namespace Nornetix.Core.Data.Users;

public enum EducationOrganizationType
{
    Undefined = 0,
    University = 1,
    MedicalSchool = 2,
    Hospital = 3
}
