// Stand-in of Android for this project: androidx.fragment.app's FragmentStatePagerAdapter and
// FragmentPagerAdapter, ViewPager pages that are fragments, added into the pager.
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace AndroidX.Fragment.App
{
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0;
        public const int BehaviorResumeOnlyCurrentFragment = 1;

        readonly FragmentManager fragmentManager;
        readonly Dictionary<int, Fragment> fragments = new();

        protected FragmentStatePagerAdapter(FragmentManager fm) : this(fm, BehaviorSetUserVisibleHint)
        {
        }

        /// <summary>
        /// The behavior is ignored, so BehaviorResumeOnlyCurrentFragment does not hold the pages
        /// that are not current below resumed as it does in AndroidX.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) => fragmentManager = fm;

        protected FragmentStatePagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (fragments.TryGetValue(position, out var existing))
                return existing;
            var fragment = GetItem(position);
            fragments[position] = fragment;
            fragmentManager.BeginTransaction().Add(container.Id, fragment).CommitNowAllowingStateLoss();
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            fragments.Remove(position);
            // Both adapters remove the fragment here; AndroidX's FragmentPagerAdapter detaches it
            // instead, keeping it in the manager for reuse, and GetItemId is never used for that
            // lookup.
            fragmentManager.BeginTransaction().Remove((Fragment)@object).CommitNowAllowingStateLoss();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public abstract class FragmentPagerAdapter : FragmentStatePagerAdapter
    {
        protected FragmentPagerAdapter(FragmentManager fm) : base(fm)
        {
        }

        protected FragmentPagerAdapter(FragmentManager fm, int behavior) : base(fm, behavior)
        {
        }

        protected FragmentPagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual long GetItemId(int position) => position;
    }
}
