using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

public static class CustomBehaviorExtensions
{
    /// <summary>
    /// An empty behavior set for the view and view model (008's CustomBehavior), to which the
    /// caller adds the behaviors it wants.
    /// </summary>
    public static BehaviorSet<TViewModel, TView> CustomBehaviorFor<TView, TViewModel>(this TView view, TViewModel viewModel)
        => view.CustomBehavior(viewModel);
}
