using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// Lists the hits of the multiselect field's search; picking a hit toggles it in the selection.
/// </summary>
public class ShowSearchResults<T> : IBehavior<MultiselectLifeSearchFieldViewModel<T>, InlineLifeSearchResultsView<T>>
{
    public void Apply(MultiselectLifeSearchFieldViewModel<T> viewModel, InlineLifeSearchResultsView<T> view, CompositeDisposable subscriptions)
    {
        view.ShowResultsOf(viewModel.Field, subscriptions);
    }
}
