/*
 * Bridges the Java activity-result callback to a typed C# delegate: when a launched contract
 * returns, the Java result object is cast to T and passed to onResult.
 */
using System;
using Android.Runtime;
using AndroidX.Activity;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Java.Interop;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations
{
    /// <summary>
    /// Derives from Java.Lang.Object so the instance can cross to the Java side as an
    /// IActivityResultCallback.
    /// </summary>
    public class ActivityResultCallback<T> : Java.Lang.Object, IActivityResultCallback
    {
        private readonly Action<T> onResult;

        public ActivityResultCallback(Action<T> onResult)
        {
            this.onResult = onResult;
        }

        public void OnActivityResult(Java.Lang.Object p0)
        {
            // A null result is passed on as default(T) instead of being cast.
            if (p0 != null)
                this.onResult(p0.CastTo<T>());
            else
                this.onResult(default);
        }
 
    }
 
}
