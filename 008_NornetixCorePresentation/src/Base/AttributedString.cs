/*
 * Holds a text with start and end index values.
 */
namespace Nornetix.Core.Presentation.Base;

public class AttributedString
{
	public int StartIndex { get; set; }
		
	public int EndIndex { get; set; }

	public string Text { get; set; }

}
