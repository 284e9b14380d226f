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
    }
}
