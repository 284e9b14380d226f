/*
 * Binds the personal test form by hand. OnCreateView inflates the layout and finds its views.
 * OnViewCreated fills them from the view model and writes each change back: the name on every
 * keystroke, the length and time by spinner position, and the mode by radio button. Create awaits
 * CreateTest, then Start, and only then puts the run screen for the test's key through the
 * navigation service. Reset is bound to the view model's command, and OnDestroy stops the view
 * model's listening.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestConstruction;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank.TestConstruction
{
    /// <summary>
    /// Second step of a personal test: its name, length, time per question and mode, written to the
    /// view model as they change; Create builds the test, starts it and opens its run in place of
    /// this screen; Reset restores the defaults and leaves.
    /// </summary>
    [NavigatableFragment(typeof(CreatePersonalTestViewModel))]
    public class CreatePersonalTestFragment : BaseViewModelFragment2<CreatePersonalTestViewModel>, INavigationItemHost
    {
        private TextView total;
        private EditText name;
        private Spinner length;
        private Spinner time;
        private RadioGroup modes;
        private Button create;
        private Button reset;

        public NavigationItem NavigationItem { get; } = new NavigationItem { Title = Localizer.Localize("Create_Personal_Test") };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_create_personal_test, container, false);
            total = view.FindViewById<TextView>(Resource.Id.personal_test_total);
            name = view.FindViewById<EditText>(Resource.Id.personal_test_name);
            length = view.FindViewById<Spinner>(Resource.Id.personal_test_length);
            time = view.FindViewById<Spinner>(Resource.Id.personal_test_time);
            modes = view.FindViewById<RadioGroup>(Resource.Id.personal_test_modes);
            create = view.FindViewById<Button>(Resource.Id.personal_test_create);
            reset = view.FindViewById<Button>(Resource.Id.personal_test_reset);
            reset.Text = Localizer.Localize("Reset");
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Read once from Total and followed by the localized word. A later change of Total
            // does not update this text.
            total.Text = $"{ViewModel.Total} {Localizer.Localize("Questions")}";

            // The text is set before the handler is attached, so filling in the saved name does
            // not write it back again.
            name.Text = ViewModel.TestName.Value;
            name.TextChanged += (sender, e) => ViewModel.TestName.Value = name.Text;

            // As on a phone, a spinner shows its first option when the saved value is none of its
            // options, and the shown option is the one written to the view model.
            length.Adapter = new ArrayAdapter(Context, Resource.Layout.discipline_item, ViewModel.TestLengthOptions);
            // Stores the spinner position itself as the index, so the order of TestLengthOptions
            // and the index stay aligned.
            length.ItemSelected += (sender, e) => ViewModel.TestLengthIndex = e.Position;
            // A negative saved index, such as -1, is clamped to 0 before SetSelection.
            length.SetSelection(Math.Max(0, ViewModel.TestLengthIndex));

            time.Adapter = new ArrayAdapter(Context, Resource.Layout.discipline_item, ViewModel.TimePerQuestionOptions);
            time.ItemSelected += (sender, e) => ViewModel.TimePerQuestionIndex = e.Position;
            time.SetSelection(ViewModel.TimePerQuestionIndex);

            foreach (var mode in ViewModel.AvailableModes)
            {
                // GenerateViewId gives each added button a unique id, which RadioGroup.Check needs
                // in order to select it.
                var button = new RadioButton(Context) { Text = mode.Name, Id = View.GenerateViewId() };
                modes.AddView(button);
                // The closure captures this iteration's mode, so each button writes its own mode's
                // Id.
                button.Click += (sender, e) => ViewModel.Mode.Value = mode.Id;
                // The button matching the saved mode starts checked. If no mode matches, no button
                // is checked.
                if (mode.Id == ViewModel.Mode.Value)
                    modes.Check(button.Id);
            }

            create.Click += async (sender, e) =>
            {
                // Disabling the button during the awaits stops a second tap from creating another
                // test. The finally block re-enables it after success or failure.
                create.Enabled = false;
                try
                {
                    var test = await ViewModel.CreateTest();
                    await test.Start();
                    // Navigation happens only after both CreateTest and Start complete. It is
                    // skipped if either one throws.
                    ObjectFactory.Instance.Get<INavigationService>().Put<TestRunViewModel>(test.Key);
                }
                catch (Exception ex)
                {
                    // Any failure from the three steps goes to the shared handler, so nothing
                    // escapes the async event handler.
                    ExceptionHandler.Handle(ex, true);
                }
                finally
                {
                    create.Enabled = true;
                }
            };
            Bindings.Add(reset.SetCommandEx(ViewModel.Reset));
        }

        public override void OnDestroy()
        {
            // The null-conditional skips the call when no view model is set.
            ViewModel?.StopListening();
            base.OnDestroy();
        }
    }
}
