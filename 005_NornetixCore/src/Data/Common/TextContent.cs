/*
 * Text data with a style; Data starts unset.
 */
namespace Nornetix.Core.Data.Common
{
	public class TextContent
	{
		public string Data { get; set; } = null!;

		public TextStyle Style { get; set; }
	}
}
