/*
 * Maps a social media type to a composite format string whose single {0} placeholder takes the
 * user's handle. Youtube and any type not listed give null, so callers must check for null before
 * passing the result to string.Format.
 */
using Nornetix.Core.DataContracts.Common;

namespace Nornetix.Core.Presentation
{
    public class SocialNetworks
	{
        public static string GetUserProfileUrlTemplate(SocialMediaType type)
        {
            string? url;
            switch (type)
            {
                case SocialMediaType.Facebook:
                    url = "https://facebook.com/{0}";
                    break;
                case SocialMediaType.Instagram:
                    url = "https://instagram.com/{0}";
                    break;
                case SocialMediaType.LinkedIn:
                    url = "https://www.linkedin.com/in/{0}";
                    break;
                case SocialMediaType.Tiktok:
                    url = "https://www.tiktok.com/@{0}";
                    break;
                case SocialMediaType.Twitter:
                    url = "https://twitter.com/{0}";
                    break;
                case SocialMediaType.Youtube:
                    // Youtube is listed on its own but gets the same null result as the default
                    // branch.
                    url = null;
                    break;
                default:
                    url = null;
                    break;
            }

            return url;
        }
	}
}
