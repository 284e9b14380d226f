/*
 * Maps an image type to the tenant's upload endpoint for that image; a null tenant URL becomes an
 * empty template.
 */
using System;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class ProfileImagesUriTemplate
    {
        private readonly StringUriTemplate value;

        public ProfileImagesUriTemplate(ImageType imageType)
        {
            // Only ProfilePhoto and PrimaryPracticeLogo assign value; for any other ImageType it
            // stays null.
            switch (imageType)
            {
                case ImageType.ProfilePhoto:
                    value = new StringUriTemplate(Tenant.Current.Url("api/users/updateprofileimage") ?? "");
                    break;
                case ImageType.PrimaryPracticeLogo:
                    value = new StringUriTemplate(Tenant.Current.Url("api/users/updateprimarypracticelogo") ?? "");
                    break;
            }
        }

        /// <summary>
        /// Resolves with no named arguments, so the template text is used without substitutions.
        /// </summary>
        public Uri Resolve() => value.Resolve(Array.Empty<NamedArgument>());
    }
}
