/*
 * Abstract base for a group of chapters with an overridable visibility flag.
 */
namespace Nornetix.Core.Presentation.Base
{
	public abstract class ListSection<TChapter>
	{
		public List<TChapter> Chapters { get; set; }

		public virtual bool IsVisible { get; set; }
	}
}
