using Android.Views;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

public static class FocusExtensions
{
    /// <summary>
    /// Gives the focus to the next focusable view in the direction; keeps it where none is.
    /// </summary>
    public static void MoveFocusToNextItem(this View view, FocusSearchDirection direction)
    {
        view.FocusSearch(direction)?.RequestFocus();
    }
}
