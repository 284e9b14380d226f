namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// Navigation parameters handed over as the same object in memory, never serialized.
/// </summary>
public interface IPassByReference
{
}
