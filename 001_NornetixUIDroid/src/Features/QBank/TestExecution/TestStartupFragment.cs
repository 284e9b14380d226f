/*
 * Shows a test code field and Start and Practice buttons for the view model's actions. The code is
 * copied in once, enabled according to TestCodeEnabled, and written back on every change. Each
 * button's visibility is read once from its action's Visible, and a click runs that action's
 * Execute. A binding on Busy disables both buttons while Busy is true.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank.TestExecution
{
    /// <summary>
    /// A test code, typed or given, and the actions the view model allows: Start runs the test,
    /// Practice its dry run; both are disabled while either runs.
    /// </summary>
    [NavigatableFragment(typeof(TestStartupViewModel))]
    public class TestStartupFragment : BaseViewModelFragment2<TestStartupViewModel>, INavigationItemHost
    {
        private EditText code;
        private Button start;
        private Button practice;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_test_startup, container, false);
            code = view.FindViewById<EditText>(Resource.Id.test_startup_code);
            start = view.FindViewById<Button>(Resource.Id.test_startup_start);
            practice = view.FindViewById<Button>(Resource.Id.test_startup_practice);
            start.Text = Localizer.Localize("Start");
            practice.Text = Localizer.Localize("Practice");
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Set before the TextChanged handler is attached, so the initial code is not written
            // back.
            code.Text = ViewModel.TestCode;
            code.Enabled = ViewModel.TestCodeEnabled;
            code.TextChanged += (sender, e) => ViewModel.TestCode = code.Text;

            // Visibility is read only here. Gone also removes the button's space from the layout.
            start.Visibility = ViewModel.StartAction.Visible ? ViewStates.Visible : ViewStates.Gone;
            practice.Visibility = ViewModel.PracticeAction.Visible ? ViewStates.Visible : ViewStates.Gone;
            start.Click += (sender, e) => ViewModel.StartAction.Execute();
            practice.Click += (sender, e) => ViewModel.PracticeAction.Execute();

            // Both buttons follow the one Busy flag, so while either action runs, neither button
            // can be tapped.
            Bindings.Add(this.SetBinding(() => ViewModel.Busy).WhenSourceChanges(() =>
            {
                start.Enabled = !ViewModel.Busy;
                practice.Enabled = !ViewModel.Busy;
            }));
        }
    }
}
