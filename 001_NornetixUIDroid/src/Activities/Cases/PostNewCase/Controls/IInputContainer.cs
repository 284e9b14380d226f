namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A view holding an input of type T.
/// </summary>
public interface IInputContainer<out T>
{
    T Input { get; }
}
