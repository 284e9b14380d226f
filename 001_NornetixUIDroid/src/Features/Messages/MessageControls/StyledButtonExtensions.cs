using System;
using System.Reactive.Disposables;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls
{
    /// <summary>
    /// Binds a button to its view model as AppCompatButtonExtensions.BindWith does, and switches
    /// the button between the enabled and disabled styles as the view model enables it.
    /// </summary>
    public static class StyledButtonExtensions
    {
        public static T BindWith<T>(this T button,
            ITextButtonViewModel viewModel,
            CompositeDisposable subscriptions,
            ButtonStyle enabledStyle,
            ButtonStyle disabledStyle) where T : AppCompatButton
        {
            viewModel.IsEnabled
                .Subscribe(enabled => button.ApplyStyle(enabled ? enabledStyle : disabledStyle))
                .InScopeOf(subscriptions);

            return button.BindWith(viewModel, subscriptions);
        }
    }
}
