/*
 * Shows the description of the version held by a TestStartupVersionViewModel and wires its start
 * action. OnCreateView inflates the layout and hands it to a TestDescriptionDataAdapter. It passes
 * along the version and a delegate that starts the test through StartTestHelper.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Text;
using Android.Views;
using Nornetix.Core;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid
{
    [NavigatableFragment(typeof(TestStartupVersionViewModel))]
    public class TestCodeConfirmationFragment : BaseViewModelFragment2<TestStartupVersionViewModel>, INavigationItemHost
    {
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.qbank_initial_test_options, null);

            TestDescriptionDataAdapter descriptionAdapter = new TestDescriptionDataAdapter(view);
            // The lambda reads ViewModel.Version when it is run, not when it is made, and the test
            // start cannot be cancelled.
            Func<Task> startTest = () => StartTestHelper.StartTest(ViewModel.Version, CancellationToken.None);
            descriptionAdapter.UpdateData(ViewModel.Version, startTest);

            return view;
        }
    }
}
