/*
 * Draws the dashboard's sections by hand into a LinearLayout. Each section gets a header, an
 * optional time frame, and a rows container holding a create button when the month is open plus
 * one row per evaluation. The whole list is rebuilt from scratch on every change to Sections,
 * followed from OnCreate until OnDestroy. Folding does not rebuild anything: each section's
 * PropertyChanged only switches its own rows' visibility.
 */
using System.Collections.Specialized;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Evalmaster.FacultyDashboard;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster
{
    /// <summary>
    /// The faculty's evaluations of a group, a section a month, newest first: the month and its
    /// window, the button that evaluates a member in an open month, and the month's evaluations
    /// (member, state, score), a tap opening a pending one. A month's header folds it.
    /// </summary>
    [NavigatableActivity(typeof(FacultyDashboardViewModel))]
    [Activity(Label = "FacultyDashboardActivity", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class FacultyDashboardActivity : BaseViewModelActivity<FacultyDashboardViewModel>
    {
        LinearLayout content;
        LinearLayout sections;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.evalmaster_faculty_dashboard);

            this.content = this.FindViewById<LinearLayout>(Resource.Id.content);
            this.sections = this.FindViewById<LinearLayout>(Resource.Id.evalmaster_sections);

            this.CreateToolbar();
            this.CustomToolbar.SetMenuVisible(false);
            this.CustomToolbar.Title = this.ViewModel.Title;

            this.Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                                 .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            ((INotifyCollectionChanged)this.ViewModel.Sections).CollectionChanged += Sections_CollectionChanged;
            // Draws the sections that already exist before any change event arrives.
            this.ShowSections();
        }

        protected override void OnDestroy()
        {
            ((INotifyCollectionChanged)this.ViewModel.Sections).CollectionChanged -= Sections_CollectionChanged;
            this.Bindings.Clear();

            base.OnDestroy();
        }

        void Sections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => this.ShowSections();

        void ShowSections()
        {
            // Every collection change, whatever its action, clears and redraws all sections.
            this.sections.RemoveAllViews();
            foreach (var section in this.ViewModel.Sections)
            {
                var header = new TextView(this) { Text = section.Title };
                // A tap on the header runs the section's Toggle command.
                header.SetCommandEx(section.Toggle);
                this.sections.AddView(header);

                // The time frame line is added only when the section has one.
                if (section.TimeFrame != null)
                {
                    this.sections.AddView(new TextView(this) { Text = section.TimeFrame });
                }

                var rows = new LinearLayout(this) { Orientation = Orientation.Vertical };
                if (section.IsOpen)
                {
                    var create = new Button(this) { Text = Localizer.Localize("EvaluateMember") };
                    create.SetCommandEx(section.CreateEvaluation);
                    rows.AddView(create);
                }

                foreach (var evaluation in section.Evaluations)
                {
                    var row = new LinearLayout(this) { Orientation = Orientation.Horizontal };
                    row.AddView(new TextView(this) { Text = evaluation.Subject?.User?.GetQualifiedName() });
                    row.AddView(new TextView(this) { Text = evaluation.State });
                    row.AddView(new TextView(this) { Text = evaluation.AverageScore });
                    // A tap anywhere on the row runs that evaluation's ShowCommand.
                    row.SetCommandEx(evaluation.ShowCommand);
                    rows.AddView(row);
                }

                // Starts from Expanded. The handler then reacts to any property change by reading
                // Expanded again.
                rows.Visibility = section.Expanded ? ViewStates.Visible : ViewStates.Gone;
                section.PropertyChanged += (sender, e) => rows.Visibility = section.Expanded ? ViewStates.Visible : ViewStates.Gone;
                this.sections.AddView(rows);
            }
        }
    }
}
