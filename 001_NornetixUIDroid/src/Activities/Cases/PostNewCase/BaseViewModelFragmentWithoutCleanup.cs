using Android.OS;
using AndroidX.Lifecycle;
using Nornetix.Core.Presentation;
using ViewModel = Nornetix.Core.Presentation.ViewModel;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// A reactive fragment showing a view model that belongs to another screen (its parent's):
    /// the model is not destroyed when this fragment goes.
    /// </summary>
    public abstract class BaseViewModelFragmentWithoutCleanup<T> : ReactiveFragment<T> where T : ViewModel
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var container = (ViewModelContainer)new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(ViewModelContainer)));
            container.SuppressCleanUp = true;
        }
    }
}
