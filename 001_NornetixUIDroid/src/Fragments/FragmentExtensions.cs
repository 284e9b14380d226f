using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments
{
    public static class FragmentExtensions
    {
        public static void PopOut(this Fragment fragment)
        {
            // A nested fragment is popped from its parent's child manager, otherwise from the
            // activity's manager; a detached fragment has no Activity here.
            var fragmentManager = fragment.ParentFragment != null ? fragment.ParentFragment.ChildFragmentManager : fragment.Activity.SupportFragmentManager;
            fragmentManager.PopOut(fragment);
        }

        /// <summary>
        /// Takes the fragment out of the manager that holds it.
        /// </summary>
        public static void PopOut(this FragmentManager fragmentManager, Fragment fragment)
        {
            fragmentManager.BeginTransaction().Remove(fragment).Commit();
        }

        /// <summary>
        /// Puts a new fragment of the given type into the container and returns it; after
        /// recreation the manager has restored the fragment there, and that one is returned.
        /// </summary>
        public static TFragment SetFragment<TFragment>(this FragmentManager fragmentManager, int containerId, bool addToBackStack = false)
            where TFragment : Fragment, new()
        {
            if (fragmentManager.FindFragmentById(containerId) is TFragment existing)
            {
                return existing;
            }

            var fragment = new TFragment();
            var transaction = fragmentManager.BeginTransaction().Replace(containerId, fragment);
            if (addToBackStack)
            {
                transaction.AddToBackStack(null);
            }

            transaction.Commit();
            return fragment;
        }

        /// <summary>
        /// Puts a fragment of the given type into the container while it is to show (the one there
        /// is kept), or takes out the one there.
        /// </summary>
        public static void ShowFragment<TFragment>(this FragmentManager fragmentManager, int containerId, bool show)
            where TFragment : Fragment, new()
        {
            if (show)
            {
                fragmentManager.SetFragment<TFragment>(containerId);
            }
            else if (fragmentManager.FindFragmentById(containerId) is Fragment shown)
            {
                fragmentManager.PopOut(shown);
            }
        }

        /// <summary>
        /// The fragment's own view model helper creates its <typeparamref name="TViewModel"/>.
        /// </summary>
        public static TFragment SetFragment<TFragment, TViewModel>(this FragmentManager fragmentManager, int containerId)
            where TFragment : Fragment, IViewModelHost<TViewModel>, new()
            where TViewModel : Core.Presentation.ViewModel
        {
            return fragmentManager.SetFragment<TFragment>(containerId);
        }
    }
}
