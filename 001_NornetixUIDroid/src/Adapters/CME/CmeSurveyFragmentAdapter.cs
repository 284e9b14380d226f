/*
 * Pages through survey questions in a pager that looks endless. It reports MaxCount pages and maps
 * each page back onto a real question by remainder, creating a new CmeSurveyFragment for every
 * requested page.
 */
using System.Linq;
using Android.Runtime;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Fragments.CME;

namespace Nornetix.UI.Droid.Adapters.CME
{
    public class CmeSurveyFragmentAdapter : FragmentPagerAdapter, ILoopViewPagerAdapter
    {
        public const int MaxCount = 2000;
        private readonly CmeSurveyViewModel viewModel;

        public CmeSurveyFragmentAdapter(CmeSurveyViewModel viewModel, FragmentManager fm)
            : base(fm)
        {
            this.viewModel = viewModel;
        }

        protected CmeSurveyFragmentAdapter(
            System.IntPtr javaReference,
            JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override int Count
        {
            get
            {
                // A single question is not looped, so the pager shows exactly one page.
                if (RealCount == 1)
                {
                    return 1;
                }

                return MaxCount;
            }
        }

        /// <summary>
        /// Counts the view model's items through LINQ every time it is read.
        /// </summary>
        public int RealCount => viewModel.Count();

        public override Fragment GetItem(int position)
        {
            // With 3 questions, page 1000 gives 1000 % 3 = 1, the second question. RealCount must
            // be nonzero, because a remainder by zero throws DivideByZeroException.
            return new CmeSurveyFragment(viewModel, position % RealCount);
        }
    }
}
