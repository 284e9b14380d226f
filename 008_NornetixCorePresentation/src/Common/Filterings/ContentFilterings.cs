/*
 * Describes a content filtering by type, model and style. ContentFilteringType starts at Selection
 * = 1, so its default value 0 matches no named member.
 */
namespace Nornetix.Core.Presentation.Common.Filterings;

public enum ContentFilteringStyle
{
    None,
    Specialty
}

public enum ContentFilteringType : int
{
    Selection = 1,
}

public interface IContentFiltering
{
    ContentFilteringType Type { get; }
    object Model { get; }
    ContentFilteringStyle Style { get; }
}
