using System;
using Android.Runtime;
using AndroidX.AppCompat.App;

namespace Nornetix.UI.Droid.Activities
{
    /// <summary>
    /// Base of the app's activities.
    /// </summary>
    public abstract class BaseActivity : AppCompatActivity
    {
        protected BaseActivity()
        {
        }

        protected BaseActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
