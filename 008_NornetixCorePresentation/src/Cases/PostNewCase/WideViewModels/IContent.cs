namespace Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;

/// <summary>
/// What a box shows as its content; ITextContent is the plain-text kind.
/// </summary>
public interface IContent
{
}
