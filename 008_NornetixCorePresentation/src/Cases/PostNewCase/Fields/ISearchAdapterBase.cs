namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// Any search adapter; the typed forms say how a search is run.
/// </summary>
public interface ISearchAdapter
{
}
