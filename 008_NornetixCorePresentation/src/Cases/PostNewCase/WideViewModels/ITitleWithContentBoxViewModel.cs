/*
 * Box view model with a title and an IContent body.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface ITitleWithContentBoxViewModel : IBoxViewModel
{
    string Title { get; }
    IContent Content { get; }
}
