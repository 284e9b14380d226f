/*
 * Finds, adds or removes a view-less ViewModelContainerFragment kept in a fragment manager under
 * one fixed tag.
 */
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments
{
    public static class FragmentManagerRetainModelInstanceExtensions
    {
        private const string ModelContainerTag = ".ModelContainerTag";

        public static ViewModelContainerFragment GetModelFragment(this FragmentManager fragmentManager)
        {
            // Returns null when nothing carries the tag; the cast throws if a fragment of another
            // type holds it.
            return (ViewModelContainerFragment)fragmentManager.FindFragmentByTag(ModelContainerTag);
        }

        public static ViewModelContainerFragment GetOrCreateModelFragment(this FragmentManager fragmentManager)
        {
            var fragment = (ViewModelContainerFragment)fragmentManager.FindFragmentByTag(ModelContainerTag);

            if (fragment == null)
            {
                fragment = new ViewModelContainerFragment();
                // It is added with a tag and no container, so it gets no view. Commit is applied
                // later, so a lookup made right after this may not find it yet.
                fragmentManager.BeginTransaction().Add(fragment, ModelContainerTag).Commit();
            }

            return fragment;
        }

        public static void RemoveModelFragment(this FragmentManager fragmentManager)
        {
            var fragment = fragmentManager.FindFragmentByTag(ModelContainerTag);

            if (fragment != null)
                fragmentManager.BeginTransaction().Remove(fragment).Commit();
        }
    }
}
