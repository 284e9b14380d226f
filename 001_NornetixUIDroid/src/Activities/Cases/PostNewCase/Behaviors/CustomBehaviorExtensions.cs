// Written from its callers (EventCommentThreadFragment, PollCommentsPopupFragment, the groups'
// analytics and the poll details views), which no file held.
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

public static class CustomBehaviorExtensions
{
    /// <summary>
    /// An empty behavior set of the view and the given view model, to add behaviors to and apply.
    /// </summary>
    public static BehaviorSet<TViewModel, TView> CustomBehaviorFor<TView, TViewModel>(this TView view, TViewModel viewModel) =>
        new BehaviorSet<TViewModel, TView>(viewModel, view);
}
