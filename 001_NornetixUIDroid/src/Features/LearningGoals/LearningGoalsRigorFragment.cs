/*
 * Shows the learning-goals rigor step as a vertical list of tree rows with two bottom buttons
 * bound to view-model commands. CreateView builds the layout and the adapter, and OnViewCreated
 * then binds to the view model. When LearningScope changes, the adapter rebuilds its tree on the
 * UI thread. Any rows the adapter recorded as edited get a deferred change notification. The view
 * model is not made here; it is taken from the parent LearningGoalsFragment, so this fragment only
 * works when nested inside one.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class LearningGoalsRigorFragment : BaseViewModelFragmentWithoutCleanup<LearningGoalsRigorViewModel>
{
    private RelativeLayout mainView;
    private RecyclerView rigor;
    private RigorAdapter rigorAdapter;
    public LearningGoalsRigorFragment() { }

    public override View CreateView()
    {
        mainView = (RelativeLayout)LayoutInflater.From(Context).Inflate(Resource.Layout.fragment_learning_goals_rigor, null);
        rigor = mainView.FindViewById<RecyclerView>(Resource.Id.rigor);
        // Rows stack top to bottom in normal order, one per tree node.
        rigor.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
        // BindWith ties each button to its view-model command model, and the binding is registered
        // in Subscriptions.
        var addButton = new AppCompatButton(Context)
            .ApplyStyle(ButtonStyle.Primary)
            .BindWith(ViewModel.SaveAndContinueButton, Subscriptions);
        var recommendedRigorButton = new AppCompatButton(Context)
            .ApplyStyle(ButtonStyle.Secondary)
            .BindWith(ViewModel.RecommendedRigorButton, Subscriptions);
        var stackView = new VerticalStackView(Context)
        {
            Spacing = 16.Dp(), HorizontalMargin = 16.Dp(), Items = new[] { recommendedRigorButton, addButton }
        };
        // The stack spans the parent's width and is pinned to its bottom-left with 16dp vertical
        // margins, so the buttons sit over the bottom of the list.
        stackView.AddInto(mainView, x => x.WidthOfParent().HeightOfSelf().VerticalMargin(16.Dp()).AtBottomOfParent().AtLeftOfParent());
        // No adapter is built when the view model is missing.
        rigorAdapter = ViewModel == null ? null : new(ViewModel);
        return mainView;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        // Each LearningScope change rebuilds the tree from ViewModel.Tree before any row refresh.
        Bindings.Add(this.SetBinding(() => ViewModel.LearningScope)
            .WhenSourceChanges(() => Activity.RunOnUiThread(() =>
            {
                rigorAdapter.SetTree();
                // The adapter is attached on the first change only; later changes reuse it.
                if (rigor.GetAdapter() == null) rigor.SetAdapter(rigorAdapter);
                // The refresh is posted to the RecyclerView so it runs after the tree update has
                // been processed. It covers a run that starts at the first recorded row and is as
                // long as the number of recorded rows. The list is then cleared so the same rows
                // are not refreshed again.
                if (rigorAdapter.HasRowsToReload)
                    rigor.Post(new Java.Lang.Runnable( () =>
                    {
                        rigorAdapter.NotifyItemRangeChanged(rigorAdapter.RowsToReload[0], rigorAdapter.RowsToReload.Length);
                        rigorAdapter.ClearRowsToReload();
                    }));
            })));
        Bindings.Add(this.SetBinding(() => ViewModel.IsBusy)
            .WhenSourceChanges(SetViewAsBusy));
    }

    /// <summary>
    /// The cast assumes the parent fragment is a LearningGoalsFragment.
    /// </summary>
    public override LearningGoalsRigorViewModel CreateModelInstance() => (ParentFragment as LearningGoalsFragment).ViewModel.LearningGoalsRigor;

    private void SetViewAsBusy() => View.SetBusy(ViewModel.IsBusy);
}
