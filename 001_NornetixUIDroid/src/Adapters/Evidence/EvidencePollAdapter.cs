/*
 * Two pager adapters that make a short poll list look endless. Each reports 2000 pages and maps a
 * page back onto a real poll with position modulo PollsCount: page 1234 with 5 polls shows poll 4.
 * The poll pager builds a page fragment for that poll. The results pager builds a results page
 * when that poll has Results, and a footprint fragment otherwise.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Nornetix.Core.Presentation.Poll;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.EvidencePoll;

namespace Nornetix.UI.Droid.Adapters.Evidence
{
    public class EvidencePollAdapter : FragmentPagerAdapter, ILoopViewPagerAdapter
    {
        private PollViewModel polls;

        public EvidencePollAdapter(FragmentManager fm, PollViewModel polls) : base(fm)
        {
            this.polls = polls;
        }

        /// <summary>
        /// If PollsCount is zero, the modulo in GetItem throws DivideByZeroException.
        /// </summary>
        public override int Count => 2000;

        public int RealCount => polls.PollsCount;

        public override Fragment GetItem(int position)
        {
            return new EvidencePollPageFragment(polls, position % RealCount);
        }
    }

    public class EvidencePollResutlAdapter : FragmentPagerAdapter
    {
        private PollViewModel polls;

        public EvidencePollResutlAdapter(FragmentManager fm, PollViewModel polls) : base(fm)
        {
            this.polls = polls;
        }

        public override int Count => 2000;
        public int RealCount => polls.PollsCount;

        public override Fragment GetItem(int position)
        {
            if (polls[position % RealCount].Results != null)
            {
                return new EvidencePollResultPageFragment(polls, position % RealCount);
            }
            else
            {
                return new EvidencePollFootprint(polls);
            }
        }
    }
}
