using System;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// Lists the items selected so far; a tap takes an item out of the selection.
/// </summary>
public class ShowSelectedResults<T> : IBehavior<MultiselectLifeSearchFieldViewModel<T>, InlineLifeSearchResultsView<T>>
{
    public void Apply(MultiselectLifeSearchFieldViewModel<T> viewModel, InlineLifeSearchResultsView<T> view, CompositeDisposable subscriptions)
    {
        viewModel.Selected
            .OnMainThread()
            .Subscribe(items => view.ShowItems(items, viewModel.Toggle))
            .InScopeOf(subscriptions);
    }
}
