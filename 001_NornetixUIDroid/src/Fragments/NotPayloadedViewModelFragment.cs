/*
 * Keeps a fragment's view model across recreation without writing the model into the bundle. On
 * pause the model is parked in a retained ViewModelContainerFragment under a tag, and the tag is
 * saved in the instance state. On the next create the tag is read back, the model is taken from
 * that container, and the container is removed. Subclasses may rebuild the model in
 * RecreateViewModelFromState when the container holds none.
 */
using System;
using Android.OS;
using Nornetix.Core.Presentation;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments
{
    public abstract class NotPayloadedViewModelFragment<T> : BaseViewModelFragment<T>
        where T : ViewModel
    {
        private const string TagBundleKey = "viewModelContainerTag";

        private string containerTag;

        public NotPayloadedViewModelFragment()
        {
        }

        public NotPayloadedViewModelFragment(T viewModel)
        {
            ViewModel = viewModel;
            // The tag is the type name followed by the current UTC ticks, so models of the same
            // type created at different ticks get different tags.
            containerTag = $"{typeof(T)}{DateTime.UtcNow.Ticks}";
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A fragment built with the parameterless constructor has no tag yet. It takes one
            // from the bundle, or the tag stays null when there is no bundle.
            if (containerTag == null)
            {
                containerTag = savedInstanceState?.GetString(TagBundleKey);
            }

            var containerFragment = (ViewModelContainerFragment)Activity.SupportFragmentManager.FindFragmentByTag(containerTag);
            if (containerFragment != null)
            {
                ViewModel = (T)containerFragment.ViewModel;
                if (ViewModel == null)
                {
                    RecreateViewModelFromState(savedInstanceState);
                }

                if (ViewModel == null)
                {
                    throw new NotImplementedException($"Unable to restore model for Fragment: {GetType()}, Model: {typeof(T)}");
                }

                Activity.SupportFragmentManager.BeginTransaction().Remove(containerFragment).CommitAllowingStateLoss();
            }
        }

        protected virtual void RecreateViewModelFromState(Bundle? savedInstanceState)
        {
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString(TagBundleKey, containerTag);
            base.OnSaveInstanceState(outState);
        }

        public override void OnPause()
        {
            var containerFragment = Activity.SupportFragmentManager.FindFragmentByTag(containerTag);
            if (containerFragment == null)
            {
                var fragment = new ViewModelContainerFragment(ViewModel);
                this.Activity.SupportFragmentManager.BeginTransaction()
                .Add(fragment, containerTag).Commit();
            }

            base.OnPause();
        }
    }
}
