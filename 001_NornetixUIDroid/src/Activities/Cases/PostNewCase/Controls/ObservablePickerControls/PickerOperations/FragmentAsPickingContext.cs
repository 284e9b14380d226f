/*
 * Adapts a Fragment to IPickingContext: result registration goes through the fragment's own
 * lifecycle, while the content resolver and activity come from the activity hosting the fragment.
 */
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Fragment.App;
using ContentResolver = Android.Content.ContentResolver;
using Context = Android.Content.Context;
using Activity = Android.App.Activity;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations
{
    public class FragmentAsPickingContext : IPickingContext
    {
        private readonly Fragment fragment;

        public FragmentAsPickingContext(Fragment fragment)
        {
            this.fragment = fragment;
        }

        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback)
        {
            return this.fragment.RegisterForActivityResult(contract, callback);
        }

        /// <summary>
        /// Fragment.Activity is null while the fragment is not attached, so read these two
        /// properties only between attach and detach.
        /// </summary>
        public ContentResolver ContentResolver => this.fragment.Activity.ContentResolver;
    
        public Activity Activity => this.fragment.Activity;
    }
}
