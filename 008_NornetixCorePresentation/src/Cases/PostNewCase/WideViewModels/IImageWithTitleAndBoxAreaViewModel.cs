/*
 * Area with an image URL, a title and a nested box area.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface IImageWithTitleAndBoxAreaViewModel : IAreaViewModel
{
    string ImageUrl { get; }
    string Title { get; }
    IAreaViewModel Box { get; }
}
