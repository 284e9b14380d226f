using Android.Views;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A layout around an input view, reached through Input.
/// </summary>
public interface IInputLayout
{
    View Input { get; }
}
