/*
 * Topic content formats, with Legacy as the zero default.
 */
namespace Nornetix.Core.Data.Topics
{
	public enum TopicFormat
	{
		Legacy = 0,
		Bullets = 1,
		Flash = 2
	}
}
