/*
 * Lists a group's tests in a RecyclerView fed by a TestMasterAdapter, wrapped by MakeRelative so
 * the busy state can be shown on it. When the view is created, it shows the suite at once if the
 * view model already holds one. Otherwise it first loads the suite and the cumulative questions
 * summary. A test tap and the initial load both go through Run. Toggling hide completed stores the
 * flag and rebuilds the rows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.Presentation.Helpers;
using Nornetix.Core.Presentation.TestMaster;
using Nornetix.UI.Droid.Adapters.QBank.TestMaster;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank.TestMaster
{
    /// <summary>
    /// A group's tests for its member: the questions' summary, then each exam type's tests,
    /// completed ones hidden on demand; a test runs or opens its review.
    /// </summary>
    [NavigatableFragment(typeof(GroupTestMasterViewModel))]
    public class GroupTestMasterFragment : BaseViewModelFragment2<GroupTestMasterViewModel>, INavigationItemHost
    {
        private ViewGroup content;
        private RecyclerView list;
        private TestMasterAdapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            list = new RecyclerView(container.Context);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            // The null second argument means this screen has no type/time grouping listener. A
            // tapped test is run or reviewed through RunOrView with its code.
            adapter = new TestMasterAdapter(HideCompletedChanged, null, test => Run(ViewModel.RunOrView(test.TestCode)));
            list.SetAdapter(adapter);
            // content is the wrapper that MakeRelative returns, not the list itself, and it is
            // what Run marks busy.
            return content = list.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            NavigationItem.Title = ViewModel.Title;
            // A suite the view model already holds is shown without reloading, for example when
            // the view is recreated.
            if (ViewModel.TestSuite != null)
                ShowTests();
            else
                Run(Load());
        }

        private async Task Load()
        {
            // Loads the suite first, then the summary. ShowTests runs only after both succeed, so
            // a failure leaves the rows as they were.
            await ViewModel.LoadTestSuite();
            await ViewModel.LoadQuestionsSummary(KnowledgeCalculationType.Cumulative);
            ShowTests();
        }

        /// <summary>
        /// The list is busy while the work runs; a failure goes to the shared handler.
        /// </summary>
        private async void Run(Task work)
        {
            // Being async void lets Run start from lambdas and OnViewCreated without awaiting. The
            // try keeps exceptions from escaping it.
            content.SetBusy();
            try
            {
                await work;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e, true);
            }
            finally
            {
                content.SetNormal();
            }
        }

        private void ShowTests()
        {
            // Begin starts the rows over with the summary and the hide flag. The null grouping
            // matches the missing grouping listener.
            adapter.Begin(ViewModel.QuestionsSummary, ViewModel.HideCompletedTests, null);
            // A null suite yields no sections, so only what Begin added is shown.
            foreach (var set in ViewModel.TestSuite?.Sets ?? Enumerable.Empty<TestSet>())
            {
                adapter.AddHeader(ExamTypeNameHelper.GetLocalizedName(set.ExamType));
                adapter.AddTests(set.Tests);
            }
            // One full refresh after all headers and tests are added.
            adapter.NotifyDataSetChanged();
        }

        private void HideCompletedChanged(bool hide)
        {
            ViewModel.HideCompletedTests = hide;
            ShowTests();
        }
    }
}
