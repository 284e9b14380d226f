/*
 * Immutable font settings: a required size plus bold and italic flags, set only when the value is
 * created.
 */
namespace Nornetix.Core.Presentation.Formatting.Html
{
	public readonly struct FontDescriptor
	{
		public required float Size
		{
			get;
			init;
		}

		public bool Bold
		{
			get;
			init;
		}

		public bool Italic
		{
			get;
			init;
		}
	}
}
