using System.Reactive.Disposables;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// The rest of BindVisibility: a field's view is shown while the field is visible.
/// </summary>
public partial class BindVisibility : IBehavior<FieldViewModel, View>
{
    public void Apply(FieldViewModel viewModel, View view, CompositeDisposable subscriptions)
    {
        Apply(viewModel.Visible, view, subscriptions);
    }
}
