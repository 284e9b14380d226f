/*
 * Supplies the BehaviorSet that binds a given view model to views.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public interface IBindable<TView, TViewModel>
{
    BehaviorSet<TViewModel, TView> BehaviorFor(TViewModel viewModel);
}
