namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// Marks a search result that holds items.
/// </summary>
public interface ISuccessSearchResult
{
}
