namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    /// <summary>
    /// Marks a search result that found hits, whatever form they take.
    /// </summary>
    public interface ISuccessSearchResult
    {
    }
}
