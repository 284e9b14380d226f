/*
 * The title and type of an "all" choice that a selection filter can offer.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
	public class SelectionAllOptionSpecification
	{
		public string Title { get; set; }

		public SelectionAllOptionType Type { get; set; }
	}
}
