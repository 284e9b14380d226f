using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide;

/// <summary>
/// A skill of a technique guide: its name, its steps, the bar of its actions and, where the skill
/// allows it, the request of a faculty evaluation. The model comes by reference from the guide's
/// screen, since it shares the guide's model.
/// </summary>
[NavigatableFragment(typeof(SkillViewModel))]
public class SkillFragment : BaseViewModelFragment2<SkillViewModel>, INavigationItemHost
{
    private TextView name;
    private ListView steps;
    private RecyclerView bottomBar;
    private Button requestEvaluation;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_technique_skill, container, false);
        name = view.FindViewById<TextView>(Resource.Id.skill_name);
        steps = view.FindViewById<ListView>(Resource.Id.skill_steps);
        bottomBar = view.FindViewById<RecyclerView>(Resource.Id.skill_bottom_bar);
        bottomBar.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
        requestEvaluation = view.FindViewById<Button>(Resource.Id.skill_request_evaluation);
        requestEvaluation.Text = Localizer.Localize("RequestFacultyMSETitle");
        requestEvaluation.Click += RequestEvaluation_Click;
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        name.Text = NavigationItem.Title = ViewModel.Skill?.Name;
        steps.Adapter = new TechniqueGuideSkillAdapter(ViewModel);
        if (ViewModel.Skill != null)
        {
            bottomBar.SetAdapter(new TechniqueGuideBottomBarRecyclerAdapter(Activity, ViewModel, null));
        }

        requestEvaluation.Visibility = ViewModel.CanRequestEvaluation ? ViewStates.Visible : ViewStates.Gone;
        requestEvaluation.Enabled = ViewModel.EvaluationPrerequisitesMet();
    }

    private void RequestEvaluation_Click(object sender, System.EventArgs e)
    {
        var skill = ViewModel.Skill;
        ObjectFactory.Instance.Get<INavigationService>()
            .ShowRequestSkillEvaluation(new ObjectLink(skill.Id, skill.Name), ViewModel.TechniqueGuide.GroupId?.ToString());
    }
}
