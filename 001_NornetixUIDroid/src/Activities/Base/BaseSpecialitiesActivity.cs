/*
 * Activity that hosts a SelectSpecialtyFragment and tells it which view model type T to use,
 * passing on any intent parameters as a string argument. It implements the fragment's adapter
 * callback and forwards it to a virtual hook, so subclasses can adjust the specialities adapter
 * before it is attached.
 */
using Android.OS;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters;
using Nornetix.UI.Droid.Extensions;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;
using BaseFragment = AndroidX.Fragment.App.Fragment;

namespace Nornetix.UI.Droid.Activities.Base
{
    public abstract class BaseSpecialitiesActivity<T> : FragmentHostActivity, 
        SelectSpecialtyFragment.IAdpaterCreatedListener where T: SelectSpecialityViewModel
    {
        /// <summary>
        /// Null when the hosted fragment is not a SelectSpecialtyFragment; the cast to T fails if
        /// its view model is of another type.
        /// </summary>
        protected T ViewModel => (T)(HostedFragment as SelectSpecialtyFragment)?.ViewModel;

        protected override Fragment CreateContent()
        {
            var fragment = new SelectSpecialtyFragment();
            fragment.SetModelType(typeof(T));
            if (Intent.HasParameters())
            {
                // Keeps any arguments the fragment already has and only adds the parameters
                // string.
                Bundle fragmentParams = fragment.Arguments ?? new Bundle();
                fragmentParams.PutString("viewmodel.parameters", Intent.GetRawParameters());
                fragment.Arguments = fragmentParams;
            }
            return fragment;
        }

        /// <summary>
        /// Empty by default; called from the fragment before the adapter is set on its list.
        /// </summary>
        protected virtual void OnAdapterCreated(SpecialtiesListAdapter adapter)
        {
        }
        void SelectSpecialtyFragment.IAdpaterCreatedListener.OnAdapterCreated(SpecialtiesListAdapter adapter)
        {
            OnAdapterCreated(adapter);   
        }
    }
}
