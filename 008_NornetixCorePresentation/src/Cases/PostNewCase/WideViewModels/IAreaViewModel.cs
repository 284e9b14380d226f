namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

/// <summary>
/// One area of a wide (table-like) row; the view picks its look from the concrete interface.
/// </summary>
public interface IAreaViewModel
{
}
