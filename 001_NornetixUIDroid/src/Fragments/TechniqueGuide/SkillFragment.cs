using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.TechniqueGuide;
using Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure;
using Nornetix.UI.Droid.Controls.ContentPopUps;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide;

/// <summary>
/// A skill of a technique guide among the guide's skills: the top bar of their symbols and the
/// pager of their steps, moved by either; for the skill shown, its name, the bar of its actions
/// (the skill's videos' screen, or a pop-up: its articles, quizzes, or its steps' self mastery and
/// tags), mark as read, whether its history may be seen and, where the skill allows it, the request
/// of a faculty evaluation. The model comes by reference from the guide's screen, since it shares
/// the guide's model.
/// </summary>
[NavigatableFragment(typeof(SkillViewModel))]
public class SkillFragment : BaseViewModelFragment2<SkillViewModel>, INavigationItemHost
{
    private TextView name;
    private RecyclerView topBar;
    private ViewPager pager;
    private RecyclerView bottomBar;
    private CheckBox markRead;
    private TextView history;
    private Button requestEvaluation;
    private TechniqueGuideTopBarAdapter topBarAdapter;
    private TechniqueGuideProcedurePagerAdapter pagerAdapter;
    private ContentPopUps<ProcedureSkillUserActionTypeEnum> popUps;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    /// <summary>
    /// The model of the skill the pager shows.
    /// </summary>
    public SkillViewModel Shown { get; private set; }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_technique_skill, container, false);
        name = view.FindViewById<TextView>(Resource.Id.skill_name);
        topBar = view.FindViewById<RecyclerView>(Resource.Id.skill_top_bar);
        topBar.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
        pager = view.FindViewById<ViewPager>(Resource.Id.skill_pager);
        bottomBar = view.FindViewById<RecyclerView>(Resource.Id.skill_bottom_bar);
        bottomBar.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
        markRead = view.FindViewById<CheckBox>(Resource.Id.skill_mark_read);
        markRead.Text = Localizer.Localize("MarkAsRead");
        markRead.CheckedChange += MarkRead_CheckedChange;
        history = view.FindViewById<TextView>(Resource.Id.skill_history);
        history.Text = Localizer.Localize("ProcedureHistory");
        requestEvaluation = view.FindViewById<Button>(Resource.Id.skill_request_evaluation);
        requestEvaluation.Text = Localizer.Localize("RequestFacultyMSETitle");
        requestEvaluation.Click += RequestEvaluation_Click;
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        popUps = new ContentPopUps<ProcedureSkillUserActionTypeEnum>(ChildFragmentManager, Resource.Id.skill_popup)
            .Register(ProcedureSkillUserActionTypeEnum.ReadArticles, () => PopUp("TGActionArticles", ShowArticles))
            .Register(ProcedureSkillUserActionTypeEnum.TakeQuiz, () => PopUp("TGActionTakeQuiz", ShowQuizzes))
            .Register(ProcedureSkillUserActionTypeEnum.SelfMastery, () => PopUp("SelfMastery", ShowSelfMastery));

        var guide = ViewModel.TechniqueGuide;
        // The top bar sets the guide's current skill to this one (its skill counts from one).
        topBarAdapter = new TechniqueGuideTopBarAdapter((AppCompatActivity)Activity, guide, ViewModel.SectionIndex, ViewModel.SkillIndex + 1);
        topBar.SetAdapter(topBarAdapter);
        pagerAdapter = new TechniqueGuideProcedurePagerAdapter(ChildFragmentManager, guide);
        pager.Adapter = pagerAdapter;
        pager.SetCurrentItem(guide.CurrentSkill.Value, false);
        pager.PageSelected += Pager_PageSelected;
        guide.CurrentSkill.Changed += CurrentSkill_Changed;

        ShowSkill(guide.CurrentSkill.Value);
    }

    public override void OnDestroyView()
    {
        pager.PageSelected -= Pager_PageSelected;
        ViewModel.TechniqueGuide.CurrentSkill.Changed -= CurrentSkill_Changed;
        base.OnDestroyView();
    }

    private void Pager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
    {
        ViewModel.TechniqueGuide.CurrentSkill.Value = e.Position;
    }

    /// <summary>
    /// A skill picked in the top bar or paged to: the pager and the bars follow it.
    /// </summary>
    private void CurrentSkill_Changed(object sender, int index)
    {
        if (pager.CurrentItem != index)
        {
            pager.SetCurrentItem(index, true);
        }

        topBarAdapter.NotifyDataSetChanged();
        ShowSkill(index);
    }

    private void ShowSkill(int index)
    {
        if (index < 0 || index >= pagerAdapter.Count)
        {
            return;
        }

        var skill = ((TechniqueGuideProcedureFragment)pagerAdapter.GetItem(index)).ViewModel;
        if (skill == Shown)
        {
            return;
        }

        Shown = skill;
        popUps.Open(ProcedureSkillUserActionTypeEnum.ReadSteps);
        name.Text = NavigationItem.Title = skill.Skill?.Name;
        bottomBar.SetAdapter(skill.Skill != null ? new TechniqueGuideBottomBarRecyclerAdapter(Activity, skill, popUps) : null);

        markRead.Visibility = skill[ProcedureSkillUserActionTypeEnum.Reviewed] != null ? ViewStates.Visible : ViewStates.Gone;
        markRead.Checked = skill.MarkedAsRead;
        history.Visibility = skill.CanViewHistory ? ViewStates.Visible : ViewStates.Gone;
        requestEvaluation.Visibility = skill.CanRequestEvaluation ? ViewStates.Visible : ViewStates.Gone;
        requestEvaluation.Enabled = skill.EvaluationPrerequisitesMet();
    }

    private void MarkRead_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        if (Shown != null && Shown.MarkedAsRead != e.IsChecked)
        {
            Shown.MarkedAsRead = e.IsChecked;
            Shown.MarkAsRead.ExecuteIfNotRunning();
        }
    }

    private SkillPopupFragment PopUp(string title, System.Action<SkillViewModel, LinearLayout, Bindings> fill)
    {
        var skill = Shown;
        return new SkillPopupFragment(Localizer.Localize(title), (content, bindings) => fill(skill, content, bindings))
        {
            // Closed, the skill's steps show again.
            OnClose = () => popUps.Open(ProcedureSkillUserActionTypeEnum.ReadSteps)
        };
    }

    private Button Row(LinearLayout content, string text, System.Action click)
    {
        var row = new Button(Context) { Text = text };
        row.Click += (sender, e) => click();
        content.AddView(row);
        return row;
    }

    /// <summary>
    /// The skill's articles; one opens its page.
    /// </summary>
    private void ShowArticles(SkillViewModel skill, LinearLayout content, Bindings bindings)
    {
        foreach (var pmid in skill.Skill.EvidencesPmids ?? new System.Collections.Generic.List<int>())
        {
            Row(content, GetString(Resource.String.skill_article, pmid), () => ObjectFactory.Instance.Get<INavigationService>().ShowArticle(new ObjectLink(pmid.ToString())));
        }
    }

    /// <summary>
    /// The skill's quizzes; one opens its test's start.
    /// </summary>
    private void ShowQuizzes(SkillViewModel skill, LinearLayout content, Bindings bindings)
    {
        foreach (var test in skill.Skill.Tests ?? new System.Collections.Generic.List<Core.BusinessLogic.SkillMaster.TestItem>())
        {
            Row(content, test.Title, () => ObjectFactory.Instance.Get<INavigationService>().ShowQbankEnterTestCode(test.TestCode));
        }
    }

    /// <summary>
    /// Each step's self mastery (a tap moves it on) and tag, as the steps' rows bind them; both are
    /// saved as they change.
    /// </summary>
    private void ShowSelfMastery(SkillViewModel skill, LinearLayout content, Bindings bindings)
    {
        for (var i = 0; i < skill.StepsCount && i < (skill.SelfProgress?.Count ?? 0); i++)
        {
            var step = skill[i];
            var row = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            row.AddView(new TextView(Context) { Text = $"{step.Index}. {step.Description}" });

            var progress = new SelfMasteryCircleProgressIndicator(Context);
            progress.Circle.SetProgress(skill.SelfProgress[i].Value, ProgressType.Self);
            bindings.Add(progress.Circle.Bind(skill.SelfProgress[i]));
            bindings.Add(progress.Bind(skill.IsTagged[i]));
            row.AddView(progress);

            var tagged = new CheckBox(Context) { Text = Localizer.Localize("Tag"), Checked = skill.IsTagged[i].Value == true };
            var isTagged = skill.IsTagged[i];
            tagged.CheckedChange += (sender, e) =>
            {
                if (isTagged.Value != e.IsChecked)
                    isTagged.Value = e.IsChecked;
            };
            row.AddView(tagged);
            content.AddView(row);
        }
    }

    private void RequestEvaluation_Click(object sender, System.EventArgs e)
    {
        var skill = Shown.Skill;
        ObjectFactory.Instance.Get<INavigationService>()
            .ShowRequestSkillEvaluation(new ObjectLink(skill.Id, skill.Name), Shown.TechniqueGuide.GroupId?.ToString());
    }
}
