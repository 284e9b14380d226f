/*
 * Content item whose body is a plain text string.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

public interface ITextContent : IContent
{
    string Text { get; }
}
