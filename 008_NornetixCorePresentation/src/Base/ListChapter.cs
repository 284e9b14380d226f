/*
 * Abstract base for a group of rows with an overridable visibility flag.
 */
namespace Nornetix.Core.Presentation.Base
{
	public abstract class ListChapter<TRow>
	{
		public List<TRow> Rows { get; set; }

		public virtual bool IsVisible { get; set; }
	}
}
