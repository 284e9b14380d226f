/*
 * A tag that shows the fixed title it was built with.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class TagViewModel : ILocalizable
{
    private readonly string title;

    public TagViewModel(string title)
    {
        this.title = title;
    }

    public string ToLocalizedString()
    {
        return title;
    }
}
