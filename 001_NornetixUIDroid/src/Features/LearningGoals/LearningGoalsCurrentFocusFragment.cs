using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.LearningGoals;

/// <summary>
/// First learning goals step: the current focus with its start date, the study plans to choose
/// the new focus from, and the button saving the choice; its view model is taken from the parent
/// LearningGoalsFragment.
/// </summary>
public class LearningGoalsCurrentFocusFragment : BaseViewModelFragmentWithoutCleanup<LearningGoalsCurrentFocusViewModel>
{
    private TextView focusTitle;
    private TextView focusDates;

    public override View CreateView()
    {
        var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        focusTitle = new TextView(Context);
        root.AddView(focusTitle);
        focusDates = new TextView(Context);
        root.AddView(focusDates);

        var changeStartDate = new Button(Context) { Text = "Change start date" };
        changeStartDate.Click += (sender, args) => ViewModel.ChangeStartDate.Execute(null);
        root.AddView(changeStartDate);

        var plans = new RecyclerView(Context);
        plans.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
        if (ViewModel.StudyPlans != null)
            plans.SetAdapter(new StudyPlansAdapter(ViewModel));
        root.AddView(plans, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

        var save = new Button(Context) { Text = ViewModel.SaveAndContinueButton.Title };
        save.Click += (sender, args) => ViewModel.SaveAndContinueButton.Operation.ExecuteIfNotRunning();
        root.AddView(save);

        return root;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        Bindings.Add(
            this.SetBinding(() => ViewModel.CurrentFocus).WhenSourceChanges(ShowCurrentFocus),
            // A new start date is written into CurrentFocus in place; this flag tells it changed.
            this.SetBinding(() => ViewModel.StudyPlanStartDateHasBeenChanged).WhenSourceChanges(ShowCurrentFocus));
    }

    public override LearningGoalsCurrentFocusViewModel CreateModelInstance() => (ParentFragment as LearningGoalsFragment).ViewModel.LearningGoalsCurrentFocus;

    private void ShowCurrentFocus()
    {
        var focus = ViewModel.CurrentFocus;
        focusTitle.Text = focus?.Title;
        focusDates.Text = focus == null
            ? string.Empty
            : $"{focus.StartDate:d}{(focus.EndDate.HasValue ? $" - {focus.EndDate:d}" : string.Empty)}";
    }
}
