/*
 * A speciality with a OneOf array of strings.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
	public class TopicFilter
	{
		public string Speciality { get; set; }

		public string[] OneOf { get; set; } = null!;
	}
}
