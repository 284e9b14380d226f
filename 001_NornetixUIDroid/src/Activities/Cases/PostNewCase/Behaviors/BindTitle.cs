using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Shows the field's title in the view's content label.
/// </summary>
public partial class BindTitle
{
    public void Apply(FieldViewModel viewModel, IWithContent view, CompositeDisposable subscriptions)
    {
        view.Content.Text = viewModel.Title;
    }
}
