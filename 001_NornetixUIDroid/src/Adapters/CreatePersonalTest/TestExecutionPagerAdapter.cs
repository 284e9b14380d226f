/*
 * Pages a test run: one page per question plus a final page, a summary while the test is open and
 * a result once it is completed.
 */
using System;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Features.QBank;


namespace Nornetix.UI.Droid.Adapters.CreatePersonalTest
{
    public class TestExecutionPagerAdapter : FragmentStateAdapter
    {
        public TestExecutionPagerAdapter(Fragment fragment, TestRunViewModel testRun) :
            base(fragment)
        {
            TestRun = testRun;
        }

        public TestRunViewModel TestRun { get; }

        public override int ItemCount => TestRun.Test.Questions.Count + 1;

        /// <summary>
        /// Ids are 2×position while the test is open and 2×position+1 once it is completed, so
        /// completion changes every id and the pager recreates its pages.
        /// </summary>
        public override long GetItemId(int position)
        {
            if (TestRun.Test.Test.IsCompleted)
            {
                return 2 * position + 1;
            }

            return 2 * position;
        }


        /// <summary>
        /// Inverts GetItemId for the current state: for a completed test with 3 questions, id 7
        /// gives position 3 and is kept, while the old id 6 gives -1 and is dropped.
        /// </summary>
        public override bool ContainsItem(long itemId)
        {
            long actual;

            if (TestRun.Test.Test.IsCompleted)
            {
                actual = (itemId % 2 == 1) ? (itemId - 1) / 2 : -1;
            }
            else
            {
                actual = (itemId % 2 == 0) ? itemId / 2 : -1;
            }


            return (actual >= 0 && actual < TestRun.Test.Questions.Count + 1);
        }

        public override Fragment CreateFragment(int position)
        {
            // True only for the final page.
            if (position + 1 > TestRun.Test.Questions.Count)
            {
                if (TestRun.Test.Test.IsCompleted)
                {
                    return new TestResultFragment();
                }

                return new TestSummaryFragment();
            }
            return TestQuestionFragment.Create(position);
        }
    }
}
