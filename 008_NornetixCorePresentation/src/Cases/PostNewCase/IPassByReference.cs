namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// Marks navigation parameters that are handed to the next screen as the same instance rather than
/// serialized.
/// </summary>
public interface IPassByReference
{
}
