/*
 * Lists the user's tests in a RecyclerView fed by a TestMasterAdapter, and also serves as that
 * adapter's type/time listener. The loaded flag makes the first view creation run LoadInitialData,
 * while later ones show the kept data directly. ShowTests rebuilds the rows from the view model's
 * sections for the current grouping. Changing the grouping or hide completed stores the new value
 * and rebuilds. Work goes through Run, which marks the content busy and hands failures to the
 * shared handler.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.TestMaster;
using Nornetix.UI.Droid.Adapters.QBank.TestMaster;
using Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank.TestMaster
{
    /// <summary>
    /// The user's tests: the questions' summary, the personal tests, the group tests and the exams
    /// (grouped by type or by time), completed ones hidden on demand; a test runs or opens its
    /// review.
    /// </summary>
    [NavigatableFragment(typeof(PersonalTestMasterViewModel))]
    public class PersonalTestMasterFragment : BaseViewModelFragment2<PersonalTestMasterViewModel>, INavigationItemHost, ITypeTimeClickListener
    {
        private ViewGroup content;
        private RecyclerView list;
        private TestMasterAdapter adapter;
        /// <summary>
        /// The current grouping, ByType until the listener reports a click. It is passed both to
        /// the adapter and to GetSections.
        /// </summary>
        private TestsGroupingType grouping = TestsGroupingType.ByType;
        /// <summary>
        /// A field of the fragment, so it outlives view recreation while the fragment instance
        /// lives.
        /// </summary>
        private bool loaded;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            list = new RecyclerView(container.Context);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            // The fragment itself is the ITypeTimeClickListener that receives grouping changes.
            adapter = new TestMasterAdapter(HideCompletedChanged, this, test => Run(ViewModel.RunOrView(test.TestCode)));
            list.SetAdapter(adapter);
            return content = list.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (loaded)
                ShowTests();
            else
                Run(Load());
        }

        private async Task Load()
        {
            await ViewModel.LoadInitialData();
            // Set only after the load completes. A failed load leaves it false, so the next view
            // creation tries again.
            loaded = true;
            ShowTests();
        }

        /// <summary>
        /// The list is busy while the work runs; a failure goes to the shared handler.
        /// </summary>
        private async void Run(Task work)
        {
            // Being async void lets Run start from lambdas and OnViewCreated. The try keeps any
            // failure inside it.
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
            adapter.Begin(ViewModel.QuestionsSummary, ViewModel.HideCompletedTests, grouping);
            foreach (var section in ViewModel.GetSections(grouping))
            {
                // A hidden section or chapter loses only its header; its rows are still added.
                if (section.IsVisible)
                    adapter.AddHeader(section.Title);
                foreach (var chapter in section.Chapters)
                {
                    if (chapter.IsVisible)
                        adapter.AddHeader(chapter.Title);
                    adapter.AddTests(chapter.Rows);
                }
            }
            // One full refresh after the whole rebuild.
            adapter.NotifyDataSetChanged();
        }

        private void HideCompletedChanged(bool hide)
        {
            ViewModel.HideCompletedTests = hide;
            ShowTests();
        }

        public void OnTypeTimeClick(TestsGroupingType groupingType)
        {
            // Stored so that later rebuilds, such as a hide completed toggle, keep the chosen
            // grouping.
            grouping = groupingType;
            ShowTests();
        }
    }
}
