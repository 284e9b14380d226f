namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

/// <summary>
/// The header row's main area, made of several areas side by side.
/// </summary>
public interface IMainPageHeaderViewModel : ICompositeAreaViewModel
{
}
