/*
 * Shows the skill's title, a list of pickers backed by RequestFacultyMseAdapter, and a submit
 * button. Load and submit states are shown over the view through bindings. The pickers are filled
 * on every OnUpdated and straight away if the view model is already loaded when the view is
 * created. The OnUpdated handler is detached in OnDestroyView.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Skills.Evaluation;
using Nornetix.UI.Droid.Adapters.TechniqueGuide.RequestEvaluation;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide;

/// <summary>
/// The request of a faculty evaluation of a skill: the skill, its date, faculty and location
/// pickers from the server's options, and the submit button.
/// </summary>
[NavigatableFragment(typeof(RequestSkillEvaluationViewModel))]
public class RequestSkillEvaluationFragment : BaseViewModelFragment2<RequestSkillEvaluationViewModel>, INavigationItemHost
{
    private TextView title;
    private ListView options;
    private Button submit;
    private RequestFacultyMseAdapter adapter;

    /// <summary>
    /// The title is localized once, when the fragment is constructed.
    /// </summary>
    public NavigationItem NavigationItem { get; } = new NavigationItem { Title = Localizer.Localize("RequestFacultyMSETitle") };

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_request_skill_evaluation, container, false);
        title = view.FindViewById<TextView>(Resource.Id.request_skill_title);
        options = view.FindViewById<ListView>(Resource.Id.request_skill_options);
        submit = view.FindViewById<Button>(Resource.Id.request_skill_submit);
        submit.Text = Localizer.Localize("Submit");
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        title.Text = ViewModel.SkillTitle;

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.Submit.Operation.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Submit.Operation)));
        Bindings.Add(submit.SetCommandEx(ViewModel.Submit));

        ViewModel.OnUpdated += ViewModel_OnUpdated;
        // A view created after the load finished would otherwise stay empty until another
        // OnUpdated.
        if (ViewModel.IsLoaded)
        {
            ShowOptions();
        }
    }

    public override void OnDestroyView()
    {
        ViewModel.OnUpdated -= ViewModel_OnUpdated;
        base.OnDestroyView();
    }

    private void ViewModel_OnUpdated(object sender, EventArgs e) => ShowOptions();

    /// <summary>
    /// The pickers' rows exist once the options are loaded.
    /// </summary>
    private void ShowOptions()
    {
        // The adapter is made once per fragment and reused by every new view; it is reattached
        // here because the ListView is new.
        adapter ??= new RequestFacultyMseAdapter(ViewModel);
        options.Adapter = adapter;
        // Makes the list read the view model's options again.
        adapter.NotifyDataSetChanged();
    }
}
