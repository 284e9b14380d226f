/*
 * One selectable option with a name, a title and an Accessible flag.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
	public class ContentFilterOption
	{

		public string Name { get; set; } = null!;

		public string Title { get; set; } = null!;

		public bool Accessible { get; set; }
	}
}
