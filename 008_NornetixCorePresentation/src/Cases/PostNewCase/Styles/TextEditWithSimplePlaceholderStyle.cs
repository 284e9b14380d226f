/*
 * Bundles a view style with two separate label styles, one for the placeholder and one for entered
 * content.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record TextEditWithSimplePlaceholderStyle : ViewStyle
{
	public LabelStyle Placeholder { get; set; }
	public LabelStyle Content { get; set; }

	/// <summary>
	/// Both label styles start non-null, so callers can change their properties without creating
	/// them first.
	/// </summary>
	public TextEditWithSimplePlaceholderStyle()
	{
		Placeholder = new LabelStyle();
		Content = new LabelStyle();
	}
}
