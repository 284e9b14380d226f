namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A checkbox that can be toggled from outside.
/// </summary>
public interface ICheckboxView
{
    void Toggle();
}
