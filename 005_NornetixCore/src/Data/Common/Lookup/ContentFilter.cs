/*
 * Describes one lookup filter: its name, display name, type, selection spec and optional style.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
	public class ContentFilter
	{
		/// <summary>
		/// The null! defaults leave these unset until they are assigned.
		/// </summary>
		public string Name { get; set; } = null!;

		public string DisplayName { get; set; } = null!;

		public FilterType Type { get; set; }

		public SelectionFilterSpecification Selection { get; set; }  = null!;

		public string? Style { get; set; }
	}
}
