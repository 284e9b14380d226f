/*
 * Builds the ordered list of sections a profile screen shows from a user's profile and
 * publications. A section is added only when its source data has something to show. Without
 * UserProfileInfo the list stays empty, and publications are skipped too. The fixed order is
 * biography, interests, affiliations, education, practice contact and personal contact, and
 * publications are then inserted by position.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel
{
    public class ProfileModel
    {
        /// <summary>
        /// Default header text; nothing here derives it from the profile.
        /// </summary>
        public string Header = "Profile Header";
        public IList<IProfileSection> Items;

        public ProfileModel(UserInfo profile, IList<EvidenceItem> publications)
        {
            Items = new List<IProfileSection>();
            if (profile.UserProfileInfo is { } userProfileInfo)
            {

                if (!string.IsNullOrEmpty(userProfileInfo.Biography))
                {
                    Items.Add(new ProfileBioSection(new List<IProfileItem>
                    {
                        new ProfileBioItem
                        {
                            Bio = userProfileInfo.Biography
                        }
                    })
                    {
                        Name = "BIO"
                    });
                }

                // One item covers both fields, so the section appears when either is non-empty,
                // even if the other is null or empty.
                if (!string.IsNullOrEmpty(userProfileInfo.Research) || !string.IsNullOrEmpty(userProfileInfo.Volunteer))
                {
                    Items.Add(new ProfileProfessionalInterestSection(new List<IProfileItem>
                    {
                        new ProfileProfessionalInterestItem
                        {
                            Research = profile.UserProfileInfo.Research,
                            Volunteer = profile.UserProfileInfo.Volunteer
                        }
                    })
                    {
                        Name = "CLINICAL SPECIALTIES & INTERESTS"
                    });
                }

                // Affiliations must be non-null; an empty collection omits the section, and
                // otherwise each record becomes one item.
                if (userProfileInfo.Affiliations.Any())
                {
                    Items.Add(new ProfileAffilationsSection(new List<IProfileItem>(profile.UserProfileInfo.Affiliations.Select(a => new ProfileAffilationItem
                    {
                        Affiliation = a

                    })))
                    {
                        Name = "AFFILATIONS"
                    });
                }

                // Same rule as for affiliations, applied to education records.
                if (userProfileInfo.EducationInfo.Any())
                {
                    Items.Add(new ProfileEducationSection(new List<IProfileItem>(profile.UserProfileInfo.EducationInfo.Select(e => new ProfileEducationItem
                    {
                        EducationInfo = e

                    })))
                    {
                        Name = "EDUCATION & TRAINING"
                    });
                }

                // Any one of email, phone or address is enough to show the section; blank fields
                // are still copied into the item.
                if (!string.IsNullOrEmpty(userProfileInfo.PracticeEmail) || !string.IsNullOrEmpty(userProfileInfo.OfficePhone) || !string.IsNullOrEmpty(userProfileInfo.Address))
                {
                    Items.Add(new PracticeContactSection(new List<IProfileItem>
                    {
                        new PracticeContactItem
                        {
                            PracticeEmail = profile.UserProfileInfo.PracticeEmail,
                            OfficePhone = profile.UserProfileInfo.OfficePhone,
                            Address = profile.UserProfileInfo.Address
                        }
                    })
                    {
                        Name = "PRACTICE CONTACT"
                    });
                }

                // Any one of website, personal email or cell phone is enough to show the section.
                if (!string.IsNullOrEmpty(userProfileInfo.Website) || !string.IsNullOrEmpty(userProfileInfo.PersonalEmail) || !string.IsNullOrEmpty(userProfileInfo.CellPhone))
                {
                    Items.Add(new PersonalContactSection(new List<IProfileItem>
                    {
                        new PersonalContactItem
                        {
                            Website = profile.UserProfileInfo.Website,
                            PersonalEmail = profile.UserProfileInfo.PersonalEmail,
                            CellPhone = profile.UserProfileInfo.CellPhone
                        }
                    })
                    {
                        Name = "PERSONAL CONTACT"
                    });
                }
                // publications must be non-null. The section goes in by index, not next to a named
                // section. With all six sections present it lands at index 4, between education
                // and practice contact. With bio, interests, affiliations, practice and personal
                // present, it lands between the two contact sections. With fewer than four
                // sections present, it is appended at the end.
                if (publications.Any())
                {
                    Items.Insert(Math.Min(4, Items.Count), new ProfilePublicationsSection(new List<IProfileItem>(publications.Select(p => new ProfilePublicationItem
                    {
                        Publication = p
                    })))
                    {
                        Name = "PUBLICATIONS"
                    });
                }

            }
        }
    }
}
