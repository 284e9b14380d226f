/*
 * Gives a level and a type for one breakdown segment, each optional.
 */
namespace Nornetix.Core.Data.Common
{
	public class ContentSegment
	{
		public int? Level { get; set; }

		public int? Type { get; set; }
	}
}
