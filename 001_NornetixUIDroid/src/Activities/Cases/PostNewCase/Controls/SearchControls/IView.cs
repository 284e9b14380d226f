namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// Something shown through an Android view.
/// </summary>
public interface IView
{
    global::Android.Views.View Self { get; }
}
