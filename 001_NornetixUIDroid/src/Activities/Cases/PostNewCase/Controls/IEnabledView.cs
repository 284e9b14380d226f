namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A view that ignores input while Enabled is false.
/// </summary>
public interface IEnabledView
{
    bool Enabled { get; set; }
}
