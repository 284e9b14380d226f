namespace Nornetix.Core.Data.Users;

// don't change the order of enum, add a new value to the end
public enum ImageType
{
	/// <summary>
	/// Starts at 1, so 0 matches no image type.
	/// </summary>
	ProfilePhoto = 1,
	PrimaryPracticeLogo = 2
}
