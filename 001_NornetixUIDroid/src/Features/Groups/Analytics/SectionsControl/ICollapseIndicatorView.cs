namespace Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl
{
	/// <summary>
	/// A section header that shows whether its section is collapsed.
	/// </summary>
	public interface ICollapseIndicatorView
	{
		bool Collapsed { get; set; }
	}
}
