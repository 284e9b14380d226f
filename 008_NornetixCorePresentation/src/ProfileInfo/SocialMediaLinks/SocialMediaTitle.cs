/*
 * Supplies the upper-case display title of a social media type as an IString. The int constructor
 * casts a raw type id straight to the enum, and ToString returns null for any value without a
 * case, such as an id outside the enum.
 */
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.ProfileInfo.SocialMediaLinks
{
    public class SocialMediaTitle: IString
    {
        private readonly SocialMediaType mediaType;

        public SocialMediaTitle(SocialMediaType mediaType)
        {
            this.mediaType = mediaType;
        }

        public SocialMediaTitle(int dataSocialMediaTypeId): 
            this((SocialMediaType) dataSocialMediaTypeId)
        {
        }

        public override string ToString()
        {
            return mediaType switch
            {
                SocialMediaType.Facebook => "FACEBOOK",
                SocialMediaType.Twitter => "TWITTER",
                SocialMediaType.Youtube => "YOUTUBE",
                SocialMediaType.Instagram => "INSTAGRAM",
                SocialMediaType.LinkedIn => "LINKEDIN",
                SocialMediaType.Tiktok => "TIKTOK",
                _ => null,
            };
        }
    }
}
