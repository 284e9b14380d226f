namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A layout that sends focus to its first input.
/// </summary>
public interface IFocusableLayout
{
    void SetFocus();
}
