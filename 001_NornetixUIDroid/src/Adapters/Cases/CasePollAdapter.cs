using Android.Runtime;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Polls;

using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentActivity = AndroidX.Fragment.App.FragmentActivity;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using PagerAdapter = AndroidX.ViewPager.Widget.PagerAdapter;
using FragmentPagerAdapter = AndroidX.Fragment.App.FragmentPagerAdapter;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Nornetix.UI.Droid.Fragments;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// Looping pager: with more than one poll it reports MaxCount pages and maps each position onto
    /// a real poll with modulo.
    /// </summary>
    public class CasePollAdapter : FragmentPagerAdapter, ILoopViewPagerAdapter
    {
        public const int MaxCount = 2000;

        private PollCollectionViewModel polls;

        public CasePollAdapter(FragmentManager fm, PollCollectionViewModel polls)
            : base(fm)
        {
            this.polls = polls;
        }

        /// <summary>
        /// No poll or a single poll reports its own count, so there is nothing to swipe through.
        /// </summary>
        public override int Count => RealCount <= 1 ? RealCount : MaxCount;

        public int RealCount => polls.Count;

        public override Fragment GetItem(int position)
        {
            // Example: with 3 polls, position 1000 shows poll 1000 % 3 = 1. Zero polls report no
            // pages, so no position reaches here.
            return new CasePollPageFragment(polls[position % RealCount]);
        }
    }
}
