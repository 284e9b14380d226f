namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// A view (Self) that shows the data of a view model of type T.
/// </summary>
public interface IViewWithViewModel<in T>
{
    global::Android.Views.View Self { get; }

    void ReadDataFrom(T viewModel);
}
