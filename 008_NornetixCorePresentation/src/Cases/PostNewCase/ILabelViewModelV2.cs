using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// A label made of aspects: its text and whether it is visible.
/// </summary>
public interface ILabelViewModelV2 : IWithText, IWithVisibility
{
}
