/*
 * Kinds of profile list rows: sections and items use values from zero upward, while header and
 * footer take negative values.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel
{
    public enum ProfileObjects
    {
        Section = 0,
        BioItem = 1,
        EducationItem = 2,
        ProfessionalInterestItem = 3,
        PracticeContactItem = 4,
        PublicationsItem = 5,
        AffilationsItem = 6,
        PersonalContactItem = 7,
        Header = -1,
        Footer = -2
    }
}
