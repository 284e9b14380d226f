/*
 * A heading with a OneOf array of strings.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
	public class FocusFilter
	{

		public string Heading { get; set; } = null!;

		public string[] OneOf { get; set; } = null!;
	}
}
