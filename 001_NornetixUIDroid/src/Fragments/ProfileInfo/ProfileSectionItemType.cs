using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    /// <summary>
    /// The view types of the profile list's rows: the node types the profile tree gives its
    /// header, sections, items and footer, which are the values of ProfileObjects.
    /// </summary>
    public static class ProfileSectionItemType
    {
        public const int HeaderProfile = (int)ProfileObjects.Header;
        public const int FooterProfile = (int)ProfileObjects.Footer;
        public const int Section = (int)ProfileObjects.Section;
        public const int Bio = (int)ProfileObjects.BioItem;
        public const int Education = (int)ProfileObjects.EducationItem;
        public const int ProfessionalInterests = (int)ProfileObjects.ProfessionalInterestItem;
        public const int Contact_Practice = (int)ProfileObjects.PracticeContactItem;
        public const int Publications = (int)ProfileObjects.PublicationsItem;
        public const int Affilations = (int)ProfileObjects.AffilationsItem;
        public const int Contact_Personal = (int)ProfileObjects.PersonalContactItem;
    }
}
