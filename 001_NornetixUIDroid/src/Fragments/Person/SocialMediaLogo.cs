using Nornetix.Core.DataContracts.Common;

namespace Nornetix.UI.Droid.Fragments.Person;

/// <summary>
/// The logo drawable of a social media type; a type with no logo gives 0 (no image).
/// </summary>
public class SocialMediaLogo
{
	private readonly SocialMediaType mediaType;

	public SocialMediaLogo(SocialMediaType mediaType)
	{
		this.mediaType = mediaType;
	}

	public int ResourceId => mediaType switch
	{
		SocialMediaType.Facebook => Resource.Drawable.social_media_facebook,
		SocialMediaType.Twitter => Resource.Drawable.social_media_twitter,
		SocialMediaType.Youtube => Resource.Drawable.social_media_youtube,
		SocialMediaType.Instagram => Resource.Drawable.social_media_instagram,
		SocialMediaType.LinkedIn => Resource.Drawable.social_media_linkedin,
		SocialMediaType.Tiktok => Resource.Drawable.social_media_tiktok,
		_ => 0,
	};
}
