namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

/// <summary>
/// The content shown inside a box; the view picks its look from the concrete interface.
/// </summary>
public interface IContent
{
}
