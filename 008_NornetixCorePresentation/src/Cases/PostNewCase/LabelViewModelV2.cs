/*
 * A label view model built from two parts: the text and the visibility. It either creates fresh
 * default parts from a plain string or takes parts that the caller already holds.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class LabelViewModelV2 : ILabelViewModelV2
{
    /// <summary>
    /// Wraps the string in a new MutableText and uses a default Visibility, so no one else holds a
    /// reference to either part.
    /// </summary>
    public LabelViewModelV2(string text)
    {
        Text = new MutableText { Text = text };

        Visibility = new Visibility();
    }

    /// <summary>
    /// The label shares these instances with the caller, so changes made through them elsewhere
    /// show up in this label too.
    /// </summary>
    public LabelViewModelV2(IText text, IVisibility visibility)
    {
        Text = text;

        Visibility = visibility;
    }

    public IText       Text       { get; }
    public IVisibility Visibility { get; }
}
