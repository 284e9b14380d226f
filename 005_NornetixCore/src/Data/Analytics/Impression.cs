/*
 * Records one item shown on a screen, with its type, location and logo size, which starts as
 * Undefined.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Analytics;

public class Impression
{
	public int ItemId { get; set; }
	public ItemType ItemType { get; set; }
	public TargetLocationTypeEnum Location { get; set; }
	public string ScreenName { get; set; }
	public TargetLogoSizeEnum Size { get; set; } = TargetLogoSizeEnum.Undefined;
}
