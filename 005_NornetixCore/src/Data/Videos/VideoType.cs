/*
 * Video sources, with File as 0 followed by Vimeo and YouTube.
 */
namespace Nornetix.Core.Data.Videos
{
	public enum VideoType
	{
		File = 0,
		Vimeo = 1,
		YouTube = 2
	}
}
