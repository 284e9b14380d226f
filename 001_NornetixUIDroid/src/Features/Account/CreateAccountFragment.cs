/*
 * Builds the registration form in code once the view model reports that it has loaded, because the
 * drop-downs need the options that come with that load. Each field pushes every edit straight into
 * a view model property. Each field's row is stored under that property's name, so error messages
 * from ErrorsChanged and the visibility of the two start-year rows can be found by that name.
 * OnCreateView makes only the empty form and the buttons. The bindings set up in OnViewCreated
 * call BuildForm and ShowRequiredYears on the UI thread, and BuildForm fills the form only once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Account;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Account
{
    /// <summary>
    /// Registration, started from the sign-in screen: the form's fields (text fields, and the
    /// registration options in drop-downs), each field's errors under it, Create Account and
    /// Cancel.
    /// </summary>
    [NavigatableFragment(typeof(CreateAccountViewModel))]
    public class CreateAccountFragment : BaseViewModelFragment2<CreateAccountViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Keyed by view model property name, the same name ErrorsChanged reports. AddRow fills it.
        /// </summary>
        private readonly Dictionary<string, TextView> errors = new Dictionary<string, TextView>();
        /// <summary>
        /// Rows by property name, so ShowRequiredYears can show or hide the start-year fields.
        /// </summary>
        private readonly Dictionary<string, View> rows = new Dictionary<string, View>();
        private LinearLayout form;
        private Button submit;
        private Button cancel;

        public NavigationItem NavigationItem { get; } = new NavigationItem { Title = Localizer.Localize("Create_Account") };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            form = new LinearLayout(Context) { Orientation = Orientation.Vertical };

            // The buttons are made here but added only at the end of BuildForm, so they sit below
            // the fields.
            submit = new Button(Context) { Text = Localizer.Localize("Create_Account") };
            cancel = new Button(Context) { Text = Localizer.Localize("Cancel") };

            // The form has a wrap-content height inside a ScrollView, so it can grow past the
            // screen and scroll.
            var scroll = new ScrollView(Context);
            scroll.AddView(form, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            return scroll;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // These subscriptions are paired with removals in OnDestroyView.
            ViewModel.ErrorsChanged += ViewModel_ErrorsChanged;
            submit.Click += Submit_Click;
            cancel.Click += Cancel_Click;

            // The options come with the form's load; the fields are made once they are there.
            Bindings.Add(
                this.SetBinding(() => ViewModel.IsLoaded)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(BuildForm)),
                this.SetBinding(() => ViewModel.ResidencyStartYearRequired)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(ShowRequiredYears)),
                this.SetBinding(() => ViewModel.PracticeStartYearRequired)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(ShowRequiredYears)));
        }

        public override void OnDestroyView()
        {
            ViewModel.ErrorsChanged -= ViewModel_ErrorsChanged;
            submit.Click -= Submit_Click;
            cancel.Click -= Cancel_Click;
            base.OnDestroyView();
        }

        private void BuildForm()
        {
            var options = ViewModel.Options;
            // Returns when the options are missing or the form already has children. This way, an
            // IsLoaded change before loading, or a repeated one, adds no duplicate fields.
            if (options == null || form.ChildCount > 0)
            {
                return;
            }

            AddText(nameof(ViewModel.FirstName), Localizer.Localize("ProfileFirstName"), ViewModel.FirstName, x => ViewModel.FirstName = x);
            AddText(nameof(ViewModel.LastName), Localizer.Localize("ProfileLastName"), ViewModel.LastName, x => ViewModel.LastName = x);
            AddChoice(nameof(ViewModel.Title), Localizer.Localize("Title"), options.Titles.Select(x => (x, x)), ViewModel.Title, x => ViewModel.Title = x);
            // Dates are shown and parsed as yyyy-MM-dd in the invariant culture. A half-typed or
            // impossible date sets DateOfBirth to null instead of failing.
            AddText(nameof(ViewModel.DateOfBirth), GetString(Resource.String.registration_date_of_birth), ViewModel.DateOfBirth?.ToString("yyyy-MM-dd"),
                x => ViewModel.DateOfBirth = DateTime.TryParseExact(x, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null);
            AddText(nameof(ViewModel.Email), Localizer.Localize("Email"), ViewModel.Email, x => ViewModel.Email = x, InputTypes.TextVariationEmailAddress);
            // Both password fields always start empty, whatever the view model already holds.
            AddText(nameof(ViewModel.Password), Localizer.Localize("Password"), null, x => ViewModel.Password = x, InputTypes.ClassText | InputTypes.TextVariationPassword);
            AddText(nameof(ViewModel.PasswordConfirm), GetString(Resource.String.registration_password_confirm), null, x => ViewModel.PasswordConfirm = x, InputTypes.ClassText | InputTypes.TextVariationPassword);
            // Countries show their name but store their code.
            AddChoice(nameof(ViewModel.Country), Localizer.Localize("ProfileCountry"), options.Countries.Select(x => (x.Name, x.Code)), ViewModel.Country, x => ViewModel.Country = x);
            AddText(nameof(ViewModel.Location), GetString(Resource.String.registration_location), ViewModel.Location, x => ViewModel.Location = x);
            AddChoice(nameof(ViewModel.Position), Localizer.Localize("Position"), options.Positions.Select(x => (x, x)), ViewModel.Position, x => ViewModel.Position = x);
            // A chosen year goes back through Year, so the empty entry's null value gives a null
            // year.
            AddChoice(nameof(ViewModel.ResidencyStartYear), GetString(Resource.String.registration_residency_start_year), Years(options.ResidencyStartYears), ViewModel.ResidencyStartYear?.ToString(), x => ViewModel.ResidencyStartYear = Year(x));
            AddChoice(nameof(ViewModel.PracticeStartYear), GetString(Resource.String.registration_practice_start_year), Years(options.PracticeStartYears), ViewModel.PracticeStartYear?.ToString(), x => ViewModel.PracticeStartYear = Year(x));
            AddChoice(nameof(ViewModel.Specialty), Localizer.Localize("Specialty"), options.Specialties.Select(x => (x, x)), ViewModel.Specialty, x => ViewModel.Specialty = x);
            AddText(nameof(ViewModel.MedicalSchool), Localizer.Localize("MedicalProfessionalSchool"), ViewModel.MedicalSchool, x => ViewModel.MedicalSchool = x);
            AddChoice(nameof(ViewModel.GraduationYear), Localizer.Localize("YearOfGraduation"), Years(options.GraduationYears), ViewModel.GraduationYear?.ToString(), x => ViewModel.GraduationYear = Year(x));

            form.AddView(submit);
            form.AddView(cancel);
            // Applies the current requirement flags to the start-year rows just made, because the
            // bindings may have fired before these rows existed.
            ShowRequiredYears();
        }

        /// <summary>
        /// Each year is both the shown text and the stored value.
        /// </summary>
        private static IEnumerable<(string, string)> Years(IEnumerable<int> years) => years.Select(x => (x.ToString(), x.ToString()));

        /// <summary>
        /// Null, empty or non-numeric text gives null.
        /// </summary>
        private static int? Year(string value) => int.TryParse(value, out var year) ? year : null;

        private void AddText(string property, string label, string value, Action<string> set, InputTypes inputType = InputTypes.ClassText)
        {
            var field = new EditText(Context) { Hint = label, Text = value, InputType = inputType };
            // Every text change writes the field's whole text to the view model, so the view model
            // sees each keystroke.
            field.TextChanged += (_, _) => set(field.Text);
            AddRow(property, field);
        }

        /// <summary>
        /// A drop-down of the option's texts, an empty first entry for no choice; the choice sets
        /// the option's value.
        /// </summary>
        private void AddChoice(string property, string label, IEnumerable<(string Text, string Value)> options, string value, Action<string> set)
        {
            // The empty first entry has a null value, so picking it clears the property.
            var choices = options.Prepend((string.Empty, null)).ToList();
            var spinner = new Spinner(Context)
            {
                Adapter = new ArrayAdapter(Context, Resource.Layout.item_menu_text, choices.Select(x => x.Text).ToList()),
                ContentDescription = label,
            };
            // Selects the entry whose value equals the current one. With no match, or a null
            // current value, FindIndex gives -1 and Max falls back to the empty entry at 0.
            // Example: a current value of "2012" among an empty entry, 2010, 2011 and 2012 selects
            // index 3.
            spinner.SetSelection(Math.Max(0, choices.FindIndex(x => x.Value != null && x.Value == value)));
            // Maps the chosen position back to its value through the same choices list the adapter
            // shows.
            spinner.ItemSelected += (_, e) => set(choices[e.Position].Value);

            // The drop-down gets a visible label above it. AddRow then wraps this inner row in a
            // further row that holds the error text.
            var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            row.AddView(new TextView(Context) { Text = label });
            row.AddView(spinner);
            AddRow(property, row);
        }

        private void AddRow(string property, View field)
        {
            // Errors start hidden; ViewModel_ErrorsChanged fills them and shows them.
            var error = new TextView(Context) { Visibility = ViewStates.Gone };
            var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            row.AddView(field);
            row.AddView(error);
            form.AddView(row);
            // If a property is added twice, the maps keep only its last row.
            errors[property] = error;
            rows[property] = row;
        }

        /// <summary>
        /// The start years show only for the positions that ask for them.
        /// </summary>
        private void ShowRequiredYears()
        {
            // TryGetValue makes this do nothing before BuildForm, when the bindings fire but no
            // rows exist yet.
            if (rows.TryGetValue(nameof(ViewModel.ResidencyStartYear), out var residency))
            {
                residency.SetVisibleOrGone(ViewModel.ResidencyStartYearRequired);
            }
            if (rows.TryGetValue(nameof(ViewModel.PracticeStartYear), out var practice))
            {
                practice.SetVisibleOrGone(ViewModel.PracticeStartYearRequired);
            }
        }

        private void ViewModel_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            // Switches to the UI thread. A fragment with no Activity drops the update.
            Activity?.RunOnUiThread(() =>
            {
                // Errors for properties that have no row are ignored.
                if (!errors.TryGetValue(e.PropertyName, out var error))
                {
                    return;
                }
                // Each error object is shown through ToString on a line of its own. A null result
                // or an empty list clears and hides the text.
                var messages = ViewModel.GetErrors(e.PropertyName)?.Cast<object>().Select(x => x.ToString()).ToList() ?? new List<string>();
                error.Text = string.Join(System.Environment.NewLine, messages);
                error.SetVisibleOrGone(messages.Count > 0);
            });
        }

        private void Submit_Click(object sender, EventArgs e)
        {
            // Passes null as the parameter; the field handlers have already written the form's
            // values to the view model.
            ViewModel.Submit.Execute(null);
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            ViewModel.Cancel.Execute(null);
        }
    }
}
