using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.TechniqueGuide;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Controls.PassPeak;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide;

/// <summary>
/// A technique's guide: its title, where it sits in the map, its logo, authors, level and
/// progress, and its sections' skills (all, or the target's only); a skill's row opens the skill's
/// steps. Below, the user's case logs of the technique, where a case log is written or opened.
/// </summary>
[NavigatableFragment(typeof(TechniqueGuideViewModel))]
public class TechniqueGuideFragment : BaseViewModelFragment2<TechniqueGuideViewModel>, INavigationItemHost
{
    private TextView title;
    private TextView target;
    private ListView skills;
    private TechniqueGuideSectionsAdapter adapter;
    private ImageView logo;
    private TextView authors;
    private TextView level;
    private TextView progress;
    private TextView taskProgress;
    private CheckBox filter;
    private TextView caseLogsTitle;
    private RecyclerView caseLogs;
    private Button logCase;
    private CaseLogsAdapter caseLogsAdapter;
    private bool shown;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_technique_guide, container, false);
        title = view.FindViewById<TextView>(Resource.Id.technique_title);
        target = view.FindViewById<TextView>(Resource.Id.technique_target);
        skills = view.FindViewById<ListView>(Resource.Id.technique_skills);
        // A tap on a skill's row lands on its surface, which opens the skill.
        skills.ItemClick += (sender, e) => e.View?.FindViewById(Resource.Id.surface)?.PerformClick();
        logo = view.FindViewById<ImageView>(Resource.Id.technique_logo);
        authors = view.FindViewById<TextView>(Resource.Id.technique_authors);
        authors.Click += (sender, e) => ObjectFactory.Instance.Get<INavigationService>().ShowAuthorsList(ViewModel.SelfLink, ViewModel.Authors);
        level = view.FindViewById<TextView>(Resource.Id.technique_level);
        progress = view.FindViewById<TextView>(Resource.Id.technique_progress);
        taskProgress = view.FindViewById<TextView>(Resource.Id.technique_task_progress);
        filter = view.FindViewById<CheckBox>(Resource.Id.technique_filter);
        filter.Text = GetString(Resource.String.technique_filter_target);
        caseLogsTitle = view.FindViewById<TextView>(Resource.Id.technique_case_logs_title);
        caseLogs = view.FindViewById<RecyclerView>(Resource.Id.technique_case_logs);
        caseLogs.SetLayoutManager(new LinearLayoutManager(Context));
        logCase = view.FindViewById<Button>(Resource.Id.technique_log_case);
        logCase.Text = GetString(Resource.String.technique_log_case);
        // A new case log of this technique: no case log named.
        logCase.Click += (sender, e) => ObjectFactory.Instance.Get<INavigationService>().ShowEditCaseForm(ViewModel.Id, null);
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        BindPassPeak(view);

        adapter = new TechniqueGuideSectionsAdapter(ViewModel);
        skills.Adapter = adapter;

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.Title).WhenSourceChanges(() => title.Text = NavigationItem.Title = ViewModel.Title),
            this.SetBinding(() => ViewModel.TargetLabel).WhenSourceChanges(() => target.Text = ViewModel.TargetLabel));

        caseLogsAdapter = new CaseLogsAdapter(ViewModel.CaseLogsModel);
        caseLogs.SetAdapter(caseLogsAdapter);
        filter.Checked = ViewModel.FilterNotTargetSkills;
        filter.CheckedChange += Filter_CheckedChange;
        ShowGuide();

        ViewModel.Load.Done += Load_Done;
        ViewModel.Load.ExecuteIfNotRunning();
        shown = true;
    }

    /// <summary>
    /// Back from a screen it opened (a case log written, a skill's progress marked), the guide is
    /// read again, with its case logs and their count.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        if (shown)
        {
            ViewModel.Load.ExecuteIfNotRunning(false);
        }
    }

    public override void OnDestroyView()
    {
        shown = false;
        ViewModel.Load.Done -= Load_Done;
        filter.CheckedChange -= Filter_CheckedChange;
        caseLogsAdapter.Destroy();
        base.OnDestroyView();
    }

    private void Filter_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        if (ViewModel.FilterNotTargetSkills != e.IsChecked)
        {
            ViewModel.FilterNotTargetSkills = e.IsChecked;
            adapter.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// The guide's logo, authors, level, progress and case logs' count, as loaded.
    /// </summary>
    private void ShowGuide()
    {
        if (!string.IsNullOrEmpty(ViewModel.LogoImage))
        {
            Glide.With(logo).Load(ViewModel.LogoImage).Into(logo);
        }

        logo.Visibility = string.IsNullOrEmpty(ViewModel.LogoImage) ? ViewStates.Gone : ViewStates.Visible;
        authors.Text = ViewModel.Authors?.Count > 0
            ? $"{Localizer.Localize("Authors")}: {string.Join(", ", ViewModel.Authors.Select(x => $"{x.FirstName} {x.LastName}".Trim()))}"
            : null;
        authors.Visibility = ViewModel.Authors?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
        level.Text = $"{Localizer.Localize("Level")} {ViewModel.CompetencyLevel:0.#}";
        level.Visibility = ViewModel.ShowCurrentLevel ? ViewStates.Visible : ViewStates.Gone;
        progress.Text = $"{Localizer.Localize("SelfMastery")}: {ViewModel.Progress}%";
        progress.Visibility = ViewModel.IsLoaded && ViewModel.ShowSelfProgress ? ViewStates.Visible : ViewStates.Gone;
        taskProgress.Text = $"{Localizer.Localize("TGActionTaskProgress")}: {ViewModel.TaskProgress}%";
        taskProgress.Visibility = ViewModel.IsLoaded && ViewModel.ShowTaskProgress ? ViewStates.Visible : ViewStates.Gone;

        var caseLogsShown = ViewModel.CanUseCaseLogs ? ViewStates.Visible : ViewStates.Gone;
        caseLogsTitle.Text = GetString(Resource.String.technique_case_logs, ViewModel.CaseLogsCount);
        caseLogsTitle.Visibility = caseLogs.Visibility = logCase.Visibility = caseLogsShown;
    }

    private void Load_Done(object sender, EventArgs e)
    {
        title.Text = NavigationItem.Title = ViewModel.Title;
        target.Text = ViewModel.TargetLabel;
        adapter.NotifyDataSetChanged();
        ShowGuide();
        // The case logs are read with each load of the guide, as their count is (one written in
        // the editor shows when the guide comes back).
        if (ViewModel.CanUseCaseLogs)
        {
            ViewModel.CaseLogsModel.CaseLogs.Reload();
        }
    }

    /// <summary>
    /// The technique's case logs, one row each (date, record number, hospital); a row opens the
    /// case log in the editor.
    /// </summary>
    private class CaseLogsAdapter : InfiniteCollectionAdapter<CaseLog>
    {
        private readonly Core.Presentation.CaseLogs.CaseLogsViewModel model;

        public CaseLogsAdapter(Core.Presentation.CaseLogs.CaseLogsViewModel model) : base(model.CaseLogs)
        {
            this.model = model;
        }

        protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new CaseLogViewHolder(new TextView(parent.Context));
            holder.ItemView.Click += (sender, e) =>
            {
                if (holder.BindingAdapterPosition >= 0 && holder.BindingAdapterPosition < Collection.Items.Count)
                {
                    ObjectFactory.Instance.Get<INavigationService>().ShowEditCaseForm(model.Topic.Id, Collection.Items[holder.BindingAdapterPosition].Id.ToString());
                }
            };
            return holder;
        }

        protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var caseLog = Collection.Items[position];
            ((TextView)holder.ItemView).Text = string.Join(" | ", new[] { caseLog.Date.ToString("MMM dd, yyyy"), caseLog.MedicalRecordNumber, caseLog.Location?.Title }.Where(x => !string.IsNullOrEmpty(x)));
        }

        private class CaseLogViewHolder : RecyclerView.ViewHolder
        {
            public CaseLogViewHolder(View itemView) : base(itemView)
            {
            }
        }
    }

    #region PassPeak

    /// <summary>
    /// The technique's PassPeak panel (its patient care mastery).
    /// </summary>
    private void BindPassPeak(View view) =>
        Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.technique_passpeak).Bind(ViewModel.PassPeak));

    #endregion

}
