using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// A button made of aspects: its title, whether it is enabled and visible, and what it runs.
/// </summary>
public interface ITextButtonViewModelV2 : IWithTitle, IWithEnability, IWithVisibility, IWithExecution
{
}
