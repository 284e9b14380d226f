/*
 * Pager adapter for a test run, with one page per question plus one extra page. Pages are
 * fragments, and a view belongs to a page when it is that fragment's view. Any page object that is
 * not a fragment raises an ArgumentException. NotifyModelUpdated gets a fresh view model for the
 * same test from the shared factory and then tells the pager its data changed, so Count follows
 * the new question list.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Controls;
using System;
using System.Collections.Generic;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Fragments.QBank.TestExecution
{
    public class RecyclableTestExecutionPagerAdapter : PagerAdapter
    {
        private const int DefaultRecyclerStackSize = 5;
        private readonly FragmentManager fragmentManager;
        private readonly ITestTimer testTimer;
        private TestRunViewModel testExecutionViewModel;
        private readonly Stack<Fragment> pendingFragments;
        private readonly IList<Fragment> activeFragments;
        private CustomViewPager viewPager;
        private FragmentTransaction currentFragmentTransaction = null;
        private Fragment currentPrimaryItem = null;

        public RecyclableTestExecutionPagerAdapter(
            FragmentManager fragmentManager,
            TestRunViewModel testExecutionViewModel,
            ITestTimer testTimer,
            CustomViewPager viewPager)
        {
            this.fragmentManager = fragmentManager;
            this.testTimer = testTimer;
            this.viewPager = viewPager;
            this.testExecutionViewModel = testExecutionViewModel;
            pendingFragments = new Stack<Fragment>(DefaultRecyclerStackSize);
            activeFragments = new List<Fragment>();
        }

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            return base.InstantiateItem(container, position);
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            base.DestroyItem(container, position, objectValue);
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Object objectValue)
        {
            base.SetPrimaryItem(container, position, objectValue);
        }

        /// <summary>
        /// Three questions give 4 pages, and a test with no questions still has 1.
        /// </summary>
        public override int Count => testExecutionViewModel.Test.Questions.Count + 1;

        public override bool IsViewFromObject(View view, Object objectValue)
        {
            // A fragment's View stays null until its view is created, so such a page matches no
            // view yet.
            if (objectValue is Fragment fragment)
                return fragment.View == view;
            else
                throw new ArgumentException();
        }

        public void NotifyModelUpdated()
        {
            // Reassigned before NotifyDataSetChanged so the pager reads Count from the new model.
            testExecutionViewModel =
                ViewModelFactory.Instance.Test(testExecutionViewModel.Test);
            NotifyDataSetChanged();
        }
    }
}
