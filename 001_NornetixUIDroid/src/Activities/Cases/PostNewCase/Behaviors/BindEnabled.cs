using System;
using System.Reactive.Disposables;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Follows the field's Enabled: a disabled view ignores input and takes the disabled-input look;
/// enabled again, it takes its own style back.
/// </summary>
public class BindEnabled
{
    private readonly ViewStyle style;

    public BindEnabled(ViewStyle style)
    {
        this.style = style;
    }

    public void Apply(FieldViewModel viewModel, IEnabledView view, CompositeDisposable subscriptions)
    {
        viewModel.Enabled
            .Subscribe(enabled =>
            {
                view.Enabled = enabled;
                if (view is View androidView)
                    androidView.ApplyStyle(enabled ? style : ViewStyle.DisabledInput);
            })
            .InScopeOf(subscriptions);
    }
}
