/*
 * Points a profile image upload at its endpoint: the URI is built for the stored image type on
 * every call, and Serialize yields only the current user's id, not the image type.
 */
using System;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class ProfileImagesResourceReference : IResourceReference
    {
        private readonly ImageType imageType;

        public ProfileImagesResourceReference(ImageType imageType)
        {
            this.imageType = imageType;
        }

        public Uri GetAssociatedUri() => new ProfileImagesUriTemplate(imageType).Resolve();

        public string Serialize()  => BusinessLogic.App.Session.GetCurrentUser().Id;
    }
}
