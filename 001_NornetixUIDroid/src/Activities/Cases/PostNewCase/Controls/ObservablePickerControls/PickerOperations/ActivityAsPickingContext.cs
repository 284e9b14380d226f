/*
 * Adapts an AppCompatActivity to IPickingContext, so picker code can register for results and
 * reach the content resolver and host activity without knowing whether an activity or a fragment
 * hosts it. Each member forwards to the wrapped activity.
 */
using Activity = Android.App.Activity;
using ContentResolver = Android.Content.ContentResolver;
using Context = Android.Content.Context;
using ActivityResultLauncher = AndroidX.Activity.Result.ActivityResultLauncher;
using ActivityResultContract = AndroidX.Activity.Result.Contract.ActivityResultContract;
using AndroidX.AppCompat.App;
using AndroidX.Activity.Result;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations
{
    public class ActivityAsPickingContext : IPickingContext
    {
        private readonly AppCompatActivity activity;

        public ActivityAsPickingContext(AppCompatActivity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// AndroidX accepts this registration only before the activity reaches the STARTED state,
        /// so call it during creation-time setup.
        /// </summary>
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback)
        {
            return this.activity.RegisterForActivityResult(contract, callback);
        }

        public ContentResolver ContentResolver => this.activity.ContentResolver;
    
        public Activity Activity => this.activity;
    }
}
