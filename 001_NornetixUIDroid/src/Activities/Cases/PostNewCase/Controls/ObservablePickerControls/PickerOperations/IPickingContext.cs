using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using ContentResolver = Android.Content.ContentResolver;
using Activity = Android.App.Activity;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations
{
    /// <summary>
    /// What a picker needs from its host (an activity or a fragment): registering for a result,
    /// reading the picked content, and the activity itself.
    /// </summary>
    public interface IPickingContext
    {
        ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback);

        ContentResolver ContentResolver { get; }

        Activity Activity { get; }
    }
}
